// The library's example: `dotnet run --project example -- <baseEndpoint> <id> <secret>`, first as a
// .NET caller, then doing a COM client's part through LorbeZo.Security.Interop.
using System;
using LorbeZo.Security;

string baseEndpoint = args[0], id = args[1], secret = args[2];

var identity = new ApplicationIdentity("Example/1.0", "EXAMPLE", "1.0");
IAuthentication authentication = AuthenticationFactory.Create(identity, "item-1", baseEndpoint);
UserIdentity user = authentication.Authenticate(new Credential(id, secret));
Console.WriteLine("UserId: " + user.UserId);
Console.WriteLine("Token: " + user.Token);
authentication.ValidateAccessToken(user.Token, user.UserId);
Console.WriteLine("The token was accepted.");

// What a COM client does: create the classes by their parameterless constructors and fill them
// through their setters.
var factory = new LorbeZo.Security.Interop.AuthenticationFactory();
var comIdentity = new LorbeZo.Security.Interop.ApplicationIdentity();
comIdentity.UserAgent = "ExampleCom/1.0";
comIdentity.ApplicationCode = "EXAMPLECOM";
comIdentity.ApplicationVersion = "1.0";
LorbeZo.Security.Interop.IAuthentication comAuthentication = factory.CreateByBaseEndpoint(comIdentity, "item-1", baseEndpoint);
LorbeZo.Security.Interop.IUserIdentity comUser = comAuthentication.Authenticate(id, secret);
Console.WriteLine("COM Token: " + comUser.Token);
Console.WriteLine("COM UserId: " + comUser.UserId);
Console.WriteLine("COM ApplicationCode: " + comUser.ApplicationIdentity.ApplicationCode);
