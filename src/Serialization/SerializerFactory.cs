/*
 * Returns a new JsonSerializer on each call with SerializerType.Json, the enum's only member; any
 * other value returns null.
 */
namespace LorbeZo.Security.Serialization
{
    enum SerializerType
    {
        Json
    }

    static class SerializerFactory<T>
    {
        internal static ISerializer<T> Create(SerializerType serializerType)
        {
            ISerializer<T> serializer = null;

            if (serializerType == SerializerType.Json)
            {
                serializer = new JsonSerializer<T>();
            }

            return serializer;
        }
    }
}
