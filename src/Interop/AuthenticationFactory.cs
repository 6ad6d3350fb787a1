/*
 * COM-creatable entry point that turns COM arguments into native ones and calls the native
 * factory. It wraps the result so that COM clients get only the Interop IAuthentication.
 */
using System;

namespace LorbeZo.Security.Interop
{
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComDefaultInterface(typeof(IAuthenticationFactory))]
    [System.Runtime.InteropServices.ProgId("LorbeZo.Security.Interop.AuthenticationFactory")]
    [System.Runtime.InteropServices.Guid("810B2D9B-74C2-4949-B6C5-A455A77D6DE7")]
    public class AuthenticationFactory : IAuthenticationFactory
    {
        public IAuthentication Create(ApplicationIdentity applicationIdentity, string itemId, TargetEnvironmnetType targetEnvironmnetType)
        {
            // applicationIdentity must not be null. The cast keeps the number, so a COM caller
            // passing 0 lands on the test base URL, because only Production is checked.
            return new Authentication(LorbeZo.Security.AuthenticationFactory.Create(applicationIdentity.ToNativeObject(), itemId, (LorbeZo.Security.TargetEnvironmnetType)targetEnvironmnetType));
        }

        public IAuthentication CreateByBaseEndpoint(ApplicationIdentity applicationIdentity, string itemId, string baseEndpointAuth)
        {
            return new Authentication(LorbeZo.Security.AuthenticationFactory.Create(applicationIdentity.ToNativeObject(), itemId, baseEndpointAuth));
        }
    }
}
