/*
 * Read-only COM view of an authenticated user. The interface lists what COM sees, and the class
 * forwards each property to the wrapped native UserIdentity.
 */
using System;

namespace LorbeZo.Security.Interop
{

    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("D8199001-F5AD-460B-8A61-A8AF0BC4BED6")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    public interface IUserIdentity
    {
        ApplicationIdentity ApplicationIdentity { get; }
        string Token { get; }
        string UserId { get; }
    }

    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComDefaultInterface(typeof(IUserIdentity))]
    [System.Runtime.InteropServices.ProgId("LorbeZo.Security.Interop.UserIdentity")]
    [System.Runtime.InteropServices.Guid("8CAE7153-51F3-4747-A001-291901A8CF68")]
    public class UserIdentity : IUserIdentity
    {

        private LorbeZo.Security.UserIdentity userIdentity;

        /// <summary>
        /// Only code in this assembly creates instances, as Interop Authenticate does after a
        /// successful login.
        /// </summary>
        internal UserIdentity(LorbeZo.Security.UserIdentity userIdentity)
        {
            this.userIdentity = userIdentity;
        }

        /// <summary>
        /// Builds a new COM ApplicationIdentity copy on each read, so setting its properties leaves
        /// the stored native identity unchanged.
        /// </summary>
        public ApplicationIdentity ApplicationIdentity { get { return new ApplicationIdentity(this.userIdentity.ApplicationIdentity); } }

        public string Token { get { return this.userIdentity.Token; } }

        public string UserId {get { return this.userIdentity.UserId; }}
    }

}
