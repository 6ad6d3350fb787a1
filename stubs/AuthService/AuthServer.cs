// Stand-in for the authentication service (a sign-in service is not rebuilt): a plain server on
// 127.0.0.1 that issues nonces, checks digests, issues and verifies access tokens.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace AuthService
{
    public class AuthServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, string> users;
        private readonly Dictionary<string, string> nonces = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, string> tokens = new Dictionary<string, string>();
        private readonly System.IO.TextWriter log;

        public AuthServer(int port, IDictionary<string, string> users, System.IO.TextWriter log)
        {
            this.log = log;
            this.users = new Dictionary<string, string>(users, StringComparer.OrdinalIgnoreCase);
            this.BaseEndpoint = "http://127.0.0.1:" + port + "/api/v2";
            this.listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public string BaseEndpoint { get; }

        public void Start()
        {
            this.listener.Start();
            Task.Run(() =>
            {
                while (this.listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = this.listener.GetContext(); }
                    catch (Exception) { return; }
                    this.Handle(context);
                }
            });
        }

        public void Dispose()
        {
            this.listener.Close();
        }

        private void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            string body = new System.IO.StreamReader(request.InputStream, request.ContentEncoding).ReadToEnd();
            var (status, answer) = this.Answer(request.HttpMethod, request.Url.AbsolutePath, request.Headers["X-User-ID"], body);

            this.log.WriteLine(string.Join(" | ", request.HttpMethod, request.Url.AbsolutePath, request.UserAgent,
                request.Headers["X-App-Name"], request.Headers["X-App-Version"], request.Headers["X-Item-ID"],
                request.Headers["X-User-ID"], status));

            context.Response.StatusCode = status;
            if (answer != null)
            {
                byte[] bytes = Encoding.UTF8.GetBytes(answer.ToJsonString());
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            context.Response.Close();
        }

        private (int, JsonObject) Answer(string method, string path, string headerUserId, string body)
        {
            string[] fields;
            Func<Dictionary<string, string>, (int, JsonObject)> answer;
            switch (method + " " + path)
            {
                case "POST /api/v2/nonces": fields = new[] { "id" }; answer = this.Nonce; break;
                case "POST /api/v2/tokens": fields = new[] { "id", "digest" }; answer = this.Token; break;
                case "POST /api/v2/verify": fields = new[] { "accessToken" }; answer = values => this.Verify(values, headerUserId); break;
                default: return (404, null);
            }

            JsonObject json = null;
            try { json = JsonNode.Parse(body) as JsonObject; } catch (JsonException) { }
            var values = fields.ToDictionary(f => f, f => json?[f] is JsonValue v && v.TryGetValue(out string s) ? s : null);
            var missing = fields.Where(f => string.IsNullOrEmpty(values[f])).ToList();
            if (missing.Count > 0)
            {
                var subErrors = new JsonArray(missing.Select(f => (JsonNode)new JsonObject
                {
                    ["field"] = f,
                    ["rejectedValue"] = values[f],
                    ["message"] = "must not be empty"
                }).ToArray());
                return Error(400, "Bad Request", subErrors);
            }

            lock (this.nonces)
            {
                return answer(values);
            }
        }

        private (int, JsonObject) Nonce(Dictionary<string, string> values)
        {
            string nonce = Random();
            this.nonces[values["id"]] = nonce;
            return (200, new JsonObject { ["nonce"] = nonce });
        }

        private (int, JsonObject) Token(Dictionary<string, string> values)
        {
            string id = values["id"];
            if (!this.users.TryGetValue(id, out string secret) || !this.nonces.TryGetValue(id, out string nonce)
                || Sha256(Sha256(id.ToLower() + secret.ToLower()) + nonce) != values["digest"])
            {
                return Error(401, "Invalid credentials", null);
            }
            this.nonces.Remove(id);
            string accessToken = Random();
            this.tokens[accessToken] = id;
            return (200, new JsonObject { ["accessToken"] = accessToken, ["refreshToken"] = Random(), ["tokenType"] = "Bearer" });
        }

        private (int, JsonObject) Verify(Dictionary<string, string> values, string headerUserId)
        {
            if (this.tokens.TryGetValue(values["accessToken"], out string owner)
                && string.Equals(owner, headerUserId, StringComparison.OrdinalIgnoreCase))
            {
                return (200, null);
            }
            return Error(401, "Invalid access token", null);
        }

        private static (int, JsonObject) Error(int status, string message, JsonArray subErrors)
        {
            var error = new JsonObject
            {
                ["code"] = status.ToString(),
                ["message"] = message,
                ["timestamp"] = DateTime.UtcNow.ToString("o")
            };
            if (subErrors != null)
            {
                error["subErrors"] = subErrors;
            }
            return (status, error);
        }

        private static string Random()
        {
            return Convert.ToHexStringLower(RandomNumberGenerator.GetBytes(16));
        }

        private static string Sha256(string text)
        {
            return Convert.ToHexStringLower(SHA256.HashData(Encoding.Latin1.GetBytes(text)));
        }
    }
}
