/*
 * Runs the security library against a local AuthServer and checks sign-in, token validation and
 * the text of the exceptions it raises. One AuthServiceFixture starts the server on a free
 * loopback port, with the single user alice/Secret1. It also records every request in a log the
 * tests can read. Each test builds an IAuthentication through AuthenticationFactory, either the
 * .NET one or the Interop one. A few tests swap in another endpoint: a path the server doesn't
 * serve, a one-shot listener, an unused port or a named environment.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using AuthService;
using LorbeZo.Security;
using Xunit;

namespace LorbeZo.Security.Tests
{
    public class AuthServiceFixture : IDisposable
    {
        public AuthServiceFixture()
        {
            // Log is set by its property initializer, which runs before this constructor body, so
            // the server gets a live writer.
            this.Server = new AuthServer(FreePort(), new Dictionary<string, string> { ["alice"] = "Secret1" }, this.Log);
            this.Server.Start();
        }

        public AuthServer Server { get; }
        public System.IO.StringWriter Log { get; } = new System.IO.StringWriter();

        public void Dispose()
        {
            this.Server.Dispose();
        }

        internal static int FreePort()
        {
            // Port 0 lets the operating system pick an unused port, which is read back and
            // released so the AuthServer or a test listener can bind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }

    /// <summary>
    /// xUnit builds one fixture for the whole class and a new class instance per test, so all tests
    /// share one server and one log. Log checks therefore use Contains, since the log holds every
    /// earlier test's lines too.
    /// </summary>
    public class AuthenticationTests : IClassFixture<AuthServiceFixture>
    {
        private readonly ApplicationIdentity identity = new ApplicationIdentity("Tests/1.0", "TESTS", "1.0");
        private readonly IAuthentication authentication;
        private readonly AuthServiceFixture fixture;

        public AuthenticationTests(AuthServiceFixture fixture)
        {
            this.fixture = fixture;
            this.authentication = AuthenticationFactory.Create(this.identity, "item-1", fixture.Server.BaseEndpoint);
        }

        [Fact]
        public void SignsInWithIdAndSecretInAnyCaseAndTheTokenValidates()
        {
            // The server knows "alice"/"Secret1"; the test expects the changed case of both to
            // sign in, and the UserId to keep the case given.
            UserIdentity user = this.authentication.Authenticate(new Credential("ALICE", "sECRET1"));

            Assert.False(string.IsNullOrEmpty(user.Token));
            Assert.Equal("ALICE", user.UserId);
            Assert.Same(this.identity, user.ApplicationIdentity);
            // Passing here means only that no exception is thrown.
            this.authentication.ValidateAccessToken(user.Token, user.UserId);
            // Every request carries the application's identity, the User-Agent included.
            Assert.Contains("POST | /api/v2/verify | Tests/1.0 | TESTS | 1.0 | item-1 | ALICE | 200", this.fixture.Log.ToString());
        }

        [Fact]
        public void ReportsTheServiceErrorLineForAWrongSecret()
        {
            // Assert.Throws matches the exact type, so a subclass of Exception would fail these
            // tests.
            var ex = Assert.Throws<Exception>(() => this.authentication.Authenticate(new Credential("alice", "wrong")));
            Assert.StartsWith("401 - Invalid credentials", ex.Message);
        }

        [Fact]
        public void ReportsTheSubErrorLineForAnEmptyId()
        {
            var ex = Assert.Throws<Exception>(() => this.authentication.Authenticate(new Credential("", "Secret1")));
            // For each failing field, the message is expected to hold field, rejected value and
            // reason joined by " - ". The empty id leaves nothing between the first two dashes.
            Assert.Contains("id -  - must not be empty", ex.Message);
        }

        [Fact]
        public void RejectsATokenThatTheServiceNeverIssued()
        {
            var ex = Assert.Throws<Exception>(() => this.authentication.ValidateAccessToken("never-issued", "alice"));
            Assert.StartsWith("401 - Invalid access token", ex.Message);
        }

        [Fact]
        public void ReportsTheStatusWhenTheAnswerHasNoBody()
        {
            // The server answers any path other than its three /api/v2 routes with 404 and no
            // body. The expected message is then the status name and its reason phrase.
            var wrongPath = AuthenticationFactory.Create(this.identity, "item-1", this.fixture.Server.BaseEndpoint.Replace("/api/v2", "/api/v1"));
            var ex = Assert.Throws<Exception>(() => wrongPath.Authenticate(new Credential("alice", "Secret1")));
            Assert.Equal("NotFound - Not Found", ex.Message);
        }

        [Theory]
        [InlineData("<html><body>502 Bad Gateway</body></html>")]
        [InlineData("null")]
        public void ReportsTheStatusWhenTheBodyIsNotTheErrorJson(string body)
        {
            // This listener serves exactly one request, replying 502 with a body that is HTML or
            // the JSON literal null. Neither one is an error object.
            using (var proxy = new HttpListener())
            {
                int port = AuthServiceFixture.FreePort();
                proxy.Prefixes.Add("http://127.0.0.1:" + port + "/");
                proxy.Start();
                proxy.BeginGetContext(result =>
                {
                    var response = proxy.EndGetContext(result).Response;
                    response.StatusCode = 502;
                    byte[] bytes = System.Text.Encoding.UTF8.GetBytes(body);
                    response.OutputStream.Write(bytes, 0, bytes.Length);
                    response.Close();
                }, null);
                var behindProxy = AuthenticationFactory.Create(this.identity, "item-1", "http://127.0.0.1:" + port + "/api/v2");

                var ex = Assert.Throws<Exception>(() => behindProxy.Authenticate(new Credential("alice", "Secret1")));
                Assert.Equal("BadGateway - Bad Gateway", ex.Message);
            }
        }

        [Fact]
        public void ReportsTheTransportExceptionWhenNothingListens()
        {
            // A port just released by FreePort has no listener, so the connection is expected to
            // be refused at transport level as a WebException.
            var nowhere = AuthenticationFactory.Create(this.identity, "item-1", "http://127.0.0.1:" + AuthServiceFixture.FreePort() + "/api/v2");
            var ex = Assert.Throws<WebException>(() => nowhere.Authenticate(new Credential("alice", "Secret1")));
            Assert.Contains("refused", ex.Message);
        }

        [Fact]
        public void SignsInThroughTheComFace()
        {
            // Fills the identity the way a COM client must, through setters after the
            // parameterless constructor.
            var comIdentity = new Interop.ApplicationIdentity();
            comIdentity.UserAgent = "ComTests/1.0";
            comIdentity.ApplicationCode = "COMTESTS";
            comIdentity.ApplicationVersion = "1.0";
            Interop.IAuthentication comAuthentication = new Interop.AuthenticationFactory().CreateByBaseEndpoint(comIdentity, "item-1", this.fixture.Server.BaseEndpoint);

            Interop.IUserIdentity user = comAuthentication.Authenticate("alice", "Secret1");

            Assert.False(string.IsNullOrEmpty(user.Token));
            Assert.Equal("alice", user.UserId);
            Assert.Equal("COMTESTS", user.ApplicationIdentity.ApplicationCode);
        }

        [Theory]
        [InlineData(Interop.TargetEnvironmnetType.Production, "auth-service.example")]
        [InlineData(Interop.TargetEnvironmnetType.Test, "auth-service-test.example")]
        public void PicksTheServiceByEnvironment(Interop.TargetEnvironmnetType environment, string host)
        {
            var comIdentity = new Interop.ApplicationIdentity();
            Interop.IAuthentication comAuthentication = new Interop.AuthenticationFactory().Create(comIdentity, "item-1", environment);

            // No server is involved: the call is expected to fail on connecting. The test checks
            // only that the message names the host chosen for the environment, on port 443.
            var ex = Assert.Throws<WebException>(() => comAuthentication.Authenticate("alice", "Secret1"));
            Assert.Contains(host + ":443", ex.Message);
        }
    }
}
