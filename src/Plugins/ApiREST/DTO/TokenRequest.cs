/*
 * Body for /tokens. Members left null are omitted from the JSON, such as resources when GetToken
 * fills only id and digest.
 */
using LorbeZo.Security.Serialization;

namespace LorbeZo.Security.Plugins.ApiREST.DTO
{
    class TokenRequest
    {
       
        public string id { get; set; }
        public string digest { get; set; }
        public string[] resources { get; set; }

        internal string ToJson()
        {
            return SerializerFactory<TokenRequest>.Create(LorbeZo.Security.Serialization.SerializerType.Json).Serialize(this);
        }
    }
}
