/*
 * Request body for /nonces. The property name as written becomes the JSON key "id", so renaming it
 * changes the wire format.
 */
using LorbeZo.Security.Serialization;

namespace LorbeZo.Security.Plugins.ApiREST.DTO
{
    class NonceRequest
    {
        public string id { get; set; }

        internal string ToJson()
        {
           return SerializerFactory<NonceRequest>.Create(LorbeZo.Security.Serialization.SerializerType.Json).Serialize(this);
        }
    }
}
