/*
 * Adapts a native authenticator to the COM interface. Authenticate packs the id and secret into a
 * Credential and wraps the resulting native UserIdentity for COM.
 */
namespace LorbeZo.Security.Interop
{
    internal class Authentication : IAuthentication
    {

        private LorbeZo.Security.IAuthentication authentication;

        internal Authentication(LorbeZo.Security.IAuthentication authentication)
        {
            this.authentication = authentication;
        }

        UserIdentity IAuthentication.Authenticate(string id, string secret)
        {
            return new UserIdentity(authentication.Authenticate(new Credential(id, secret)));

        }
    }

}
