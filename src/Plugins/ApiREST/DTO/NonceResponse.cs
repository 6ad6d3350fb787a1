/*
 * Reads the /nonces reply. Only the nonce member is mapped, and any other keys in the JSON are
 * ignored.
 */
using LorbeZo.Security.Serialization;

namespace LorbeZo.Security.Plugins.ApiREST.DTO
{
    class NonceResponse
    {
        public string nonce { get; set; }

        internal static NonceResponse FromJson(string json)
        {
            return SerializerFactory<NonceResponse>.Create(LorbeZo.Security.Serialization.SerializerType.Json).Deserialize(json);
        }

    }
}
