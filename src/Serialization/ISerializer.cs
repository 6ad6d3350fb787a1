/*
 * Contract for turning an object of type T into text and back.
 */
namespace LorbeZo.Security.Serialization
{
    public interface ISerializer<T>
    {
        string Serialize(T obj);
        T Deserialize(string input);
    }
}
