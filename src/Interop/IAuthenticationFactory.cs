/*
 * Dual COM interface for the factory, usable through early binding or through IDispatch.
 */
using System;

namespace LorbeZo.Security.Interop
{
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("45F4E409-0FDF-45E0-8492-43BB8F83A411")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    public interface IAuthenticationFactory
    {      
        IAuthentication Create(ApplicationIdentity applicationIdentity, string itemId, TargetEnvironmnetType targetEnvironmnetType);
        /// <summary>
        /// Has its own name because COM interfaces do not support overloaded methods.
        /// </summary>
        IAuthentication CreateByBaseEndpoint(ApplicationIdentity applicationIdentity, string itemId, string baseEndpointAuth);
    }
}
