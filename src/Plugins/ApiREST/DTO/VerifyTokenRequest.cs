/*
 * Body for /verify, carrying only the access token; a null token is omitted, which sends an empty
 * JSON object.
 */
using LorbeZo.Security.Serialization;

namespace LorbeZo.Security.Plugins.ApiREST.DTO
{
    class VerifyTokenRequest
    {
        public string accessToken { get; set; }

        internal string ToJson()
        {
            return SerializerFactory<VerifyTokenRequest>.Create(LorbeZo.Security.Serialization.SerializerType.Json).Serialize(this);
        }
    }
}
