/*
 * Dual COM interface with one method, which takes the id and secret as plain strings so COM
 * callers need no Credential object.
 */
using System;

namespace LorbeZo.Security.Interop
{
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("6F6AC07E-32EB-4C65-84CD-F99A4624FF8C")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    public interface IAuthentication
    {
        UserIdentity Authenticate(string id, string secret);
    }


}
