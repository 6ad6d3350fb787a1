/*
 * Parsed /tokens reply. GetToken reads only accessToken from it, and a reply without that key
 * yields a null token.
 */
using LorbeZo.Security.Serialization;

namespace LorbeZo.Security.Plugins.ApiREST.DTO
{
    class TokenResponse
    {

        public string accessToken { get; set; }
        public string refreshToken { get; set; }
        public string tokenType { get; set; }
       

        internal static TokenResponse FromJson(string json)
        {
            return SerializerFactory<TokenResponse>.Create(LorbeZo.Security.Serialization.SerializerType.Json).Deserialize(json);
        }
    }
}
