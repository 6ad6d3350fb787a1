/*
 * Immutable pair of user id and secret that Authenticate turns into a digest; neither value is
 * checked here.
 */
namespace LorbeZo.Security
{
    public class Credential
    {

        public Credential(string id, string secret)
        {
            Id = id;
            Secret = secret;
        }

        public string Id { get; private set; }
        public string Secret { get; private set; }

    }
}
