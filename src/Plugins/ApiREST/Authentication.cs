/*
 * Authenticates against a REST service through a nonce and digest exchange. Both constructors end
 * in Initialize, which stores the application identity and item id and builds the single
 * RestClient that all requests share. Authenticate posts to /nonces, hashes the credential with
 * the returned nonce, then posts the digest to /tokens. ValidateAccessToken posts a token to
 * /verify. Every request carries the same identification headers, and any response other than 200
 * is logged and thrown as an exception.
 */
using RestSharp;
using System;
using System.Linq;
using System.Net;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Text;
using LorbeZo.Diagnostic;
using LorbeZo.Security.Plugins.ApiREST.DTO;

namespace LorbeZo.Security.Plugins.ApiREST
{
    class Authentication : IAuthentication
    {
        private RestClient clientAuth;
        private ApplicationIdentity applicationIdentity;
        private string itemId;

        internal Authentication(ApplicationIdentity applicationIdentity, string itemId, TargetEnvironmnetType targetEnvironmnetType)
        {
            string baseEndpointAuth = GetAuthenticationApiBaseUrl(targetEnvironmnetType);
            Initialize(applicationIdentity, baseEndpointAuth, itemId);
        }

        /// <summary>
        /// Any value other than Production, including Test or an undefined number, yields the test
        /// base URL.
        /// </summary>
        private static string GetAuthenticationApiBaseUrl(TargetEnvironmnetType targetEnvironmnetType)
        {
            string baseEndpointAuth = "https://auth-service-test.example/api/v2";

            if (targetEnvironmnetType == TargetEnvironmnetType.Production)
            {
                baseEndpointAuth = "https://auth-service.example/api/v2";
            }

            return baseEndpointAuth;
        }

        internal Authentication(ApplicationIdentity applicationIdentity, string itemId,string baseEndpointAuth)
        {
            Initialize(applicationIdentity, baseEndpointAuth, itemId);
        }


        private void Initialize(ApplicationIdentity applicationIdentity, string baseEndpointAuth, string itemId)
        {
            this.applicationIdentity = applicationIdentity;
            this.itemId = itemId;

            // The OR adds TLS 1.2 to the protocols already enabled instead of replacing them; the
            // setting is process-wide, so it affects other connections too.
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
            clientAuth = new RestClient(baseEndpointAuth);
            // The client's own User-Agent replaces the request's header, so the identity's goes here.
            clientAuth.UserAgent = applicationIdentity.UserAgent;
        }


        UserIdentity IAuthentication.Authenticate(Credential credential)
        {

            // Order matters: the digest needs the nonce, and the token request needs the digest. A
            // failure in any step throws before the next step runs.
            string nonce = GetNonce(credential);
            string digest = CalculateDigest(credential, nonce);
            string token = GetToken(credential, digest);

            // UserId is the caller's credential Id, not a value read from the service's reply.
            return new UserIdentity(applicationIdentity, token, credential.Id);
        }

        private string GetToken(Credential credential, string digest)
        {
            string postAuthToken = null;
            var request = new RestRequest("/tokens", RestSharp.Method.POST);
            this.AddHeaderParameters(request, credential.Id);
            
            TokenRequest tokenRequest = new TokenRequest();
            tokenRequest.id = credential.Id;
            tokenRequest.digest = digest;

            request.AddParameter("application/json", tokenRequest.ToJson(), RestSharp.ParameterType.RequestBody);

            RestSharpLogger.WriteRequest(clientAuth, request);

            // RestSharp reports transport failures through the response instead of throwing, so
            // those failures also reach the non-OK branch below.
            IRestResponse response = clientAuth.Execute(request);

            RestSharpLogger.WriteResponse(response);

            // Only 200 counts as success; a 201 or any other status is turned into an exception.
            if (response.StatusCode == HttpStatusCode.OK)
            {
                postAuthToken = TokenResponse.FromJson(response.Content).accessToken;
            }
            else
            {
                var ex = Error.GetExeption(response);
                Logger.Instance.WriteError(ex);
                throw ex;
            }

            return postAuthToken;
        }

        private void AddHeaderParameters(RestRequest request, string userId)
        {
            request.AddHeader("User-Agent", applicationIdentity.UserAgent);
            request.AddHeader("X-App-Name", applicationIdentity.ApplicationCode);
            request.AddHeader("X-App-Version", applicationIdentity.ApplicationVersion);
            request.AddHeader("X-Item-ID", itemId);
            request.AddHeader("X-User-ID", userId);
            // The request and correlation IDs are generated separately, so the two headers carry
            // different values on each request.
            request.AddHeader("X-Request-ID", UID.Generate());
            request.AddHeader("X-Correlation-ID", UID.Generate());
        }

        private string GetNonce(Credential credential)
        {
            string nonce = null;

            var request = new RestRequest("/nonces", RestSharp.Method.POST);
            this.AddHeaderParameters(request, credential.Id);
            
            NonceRequest nonceRequest = new NonceRequest();
            nonceRequest.id = credential.Id;

            request.AddParameter("application/json", nonceRequest.ToJson(), RestSharp.ParameterType.RequestBody);

            RestSharpLogger.WriteRequest(clientAuth, request);
            IRestResponse response = clientAuth.Execute(request);
            RestSharpLogger.WriteResponse(response);

            if (response.StatusCode == HttpStatusCode.OK)
            {
                nonce = NonceResponse.FromJson(response.Content).nonce;
            }
            else
            {
                var ex = Error.GetExeption(response);
                Logger.Instance.WriteError(ex);
                throw ex;
            }

            return nonce;
        }


        private string CalculateDigest(Credential credential, string nonce)
        {
            // The digest is the SHA-256 hex of two parts joined: the SHA-256 hex of the lowercased
            // Id followed by the lowercased Secret, then the nonce. Example: Id "Bob" with secret
            // "Pw" first hashes "bobpw". That hash's 64-character lowercase hex then gets the
            // nonce appended and is hashed again.
            return CalculateSHA256(CalculateSHA256(credential.Id.ToLower() + credential.Secret.ToLower()) + nonce);
        }

        private static string CalculateSHA256(string key)
        {
            using (var crypt = new SHA256Managed())
            {
                // The string is encoded as ISO-8859-1, so the server must hash the same Latin-1
                // bytes. Each byte becomes two lowercase hex digits, giving 64 characters for 32
                // bytes.
                byte[] hash = crypt.ComputeHash(Encoding.GetEncoding("ISO-8859-1").GetBytes(key));
                StringBuilder s = new StringBuilder(hash.Length * 2);
                foreach (byte b in hash)
                {
                    s.Append(b.ToString("x2"));
                }
                return s.ToString();
            }
        }

        /// <summary>
        /// Returns nothing on success and throws on any non-200 reply. userId only fills the
        /// X-User-ID header, while the body holds just the token.
        /// </summary>
        void IAuthentication.ValidateAccessToken(string token, string userId)
        { 
            var request = new RestRequest("/verify", RestSharp.Method.POST);
            this.AddHeaderParameters(request, userId);
          
            VerifyTokenRequest verifyTokenRequest = new VerifyTokenRequest();
            verifyTokenRequest.accessToken = token;

            request.AddParameter("application/json", verifyTokenRequest.ToJson(), RestSharp.ParameterType.RequestBody);
            
            RestSharpLogger.WriteRequest(clientAuth, request);
            IRestResponse response = clientAuth.Execute(request);
            RestSharpLogger.WriteResponse(response);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                var ex = Error.GetExeption(response);
                Logger.Instance.WriteError(ex);
                throw ex;
            }
        }

    }
}
