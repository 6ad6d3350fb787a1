// Stand-in for the authentication service: serves http://127.0.0.1:<port>/api/v2 for the users
// given as id:secret pairs, e.g. `dotnet run --project stubs/AuthService -- 5080 alice:Secret1`.
using System;
using System.Collections.Generic;
using System.Threading;

namespace AuthService
{
    class Program
    {
        static void Main(string[] args)
        {
            var users = new Dictionary<string, string>();
            for (int i = 1; i < args.Length; i++)
            {
                string[] pair = args[i].Split(':', 2);
                users[pair[0]] = pair[1];
            }
            using (var server = new AuthServer(int.Parse(args[0]), users, Console.Out))
            {
                server.Start();
                Console.WriteLine("Serving " + server.BaseEndpoint);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
