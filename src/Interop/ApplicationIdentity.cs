/*
 * Exposes the environment choice and the application identity to COM clients. Unlike the immutable
 * native class, the COM class has settable properties, and it converts in both directions.
 * ToNativeObject copies its current values into a new native identity when an authenticator is
 * created. The internal constructor copies a native identity back out for UserIdentity.
 */
using System;

namespace LorbeZo.Security.Interop
{
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("B4A1BE57-AD89-4A26-BB84-F9CC2488EB12")]
    public enum TargetEnvironmnetType
    {
        [System.Runtime.InteropServices.DispId(0)]
        Test = LorbeZo.Security.TargetEnvironmnetType.Test,
        [System.Runtime.InteropServices.DispId(1)]
        Production = LorbeZo.Security.TargetEnvironmnetType.Production
    }


    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("8726801F-5F3F-46D7-9C57-EC43CD23C78E")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    public interface IApplicationIdentity
    {      
        string UserAgent { get; set; }         
        string ApplicationCode { get; set; }        
        string ApplicationVersion { get; set; }
    }
    

    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("659D7F01-0A50-4DF8-9B84-508CA1120FE0")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComDefaultInterface(typeof(IApplicationIdentity))]
    [System.Runtime.InteropServices.ProgId("LorbeZo.Security.Interop.ApplicationIdentity")]
    public class ApplicationIdentity : IApplicationIdentity
    {
        
        public string UserAgent { get; set; }
        public string ApplicationCode { get; set; }
        public string ApplicationVersion { get; set; }
       
        /// <summary>
        /// The values are copied, so later changes to this object do not reach a native identity
        /// already made.
        /// </summary>
        internal LorbeZo.Security.ApplicationIdentity ToNativeObject()
        {
            return new LorbeZo.Security.ApplicationIdentity(UserAgent, ApplicationCode, ApplicationVersion);
        }

        /// <summary>
        /// COM creates the class through its ProgId with this parameterless constructor, which
        /// leaves all three properties null until they are set.
        /// </summary>
        public ApplicationIdentity()
        {
        }

        internal ApplicationIdentity(LorbeZo.Security.ApplicationIdentity applicationIdentity)
        {
            this.UserAgent = applicationIdentity.UserAgent;
            this.ApplicationCode = applicationIdentity.ApplicationCode;
            this.ApplicationVersion = applicationIdentity.ApplicationVersion;
        }
    }

    


}
