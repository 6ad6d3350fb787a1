/*
 * Newtonsoft.Json implementation, reachable only through ISerializer<T> because both members are
 * explicit. Serializing drops null members, while deserializing uses default settings.
 */
using Newtonsoft.Json;
namespace LorbeZo.Security.Serialization
{
    class JsonSerializer<T> : ISerializer<T>
    {

        string ISerializer<T>.Serialize(T obj)
        {           
           return JsonConvert.SerializeObject(obj, new JsonSerializerSettings() { NullValueHandling = NullValueHandling.Ignore});
        }

        T ISerializer<T>.Deserialize(string input)
        {
           return JsonConvert.DeserializeObject<T>(input);
        }
    }
}
