/*
 * Declares the environments and two operations: exchanging a credential for a token, and checking
 * a token.
 */
namespace LorbeZo.Security
{
    public enum TargetEnvironmnetType
    {
        Test = 1,
        Production = 2
    }

    public interface IAuthentication
    {
        UserIdentity Authenticate(Credential credential);
        void ValidateAccessToken(string token, string userId);
    }
}
