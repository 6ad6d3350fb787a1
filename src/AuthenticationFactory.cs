/*
 * Builds the REST-backed authenticator behind the IAuthentication interface. The environment
 * overload picks one of two fixed base URLs, and the other overload uses a base URL the caller
 * supplies.
 */
using System;
using LorbeZo.Security.Plugins.ApiREST;

namespace LorbeZo.Security
{
    public static class AuthenticationFactory
    {
        public static IAuthentication Create(ApplicationIdentity applicationIdentity, string itemId, TargetEnvironmnetType targetEnvironmnetType)
        {
            return new Plugins.ApiREST.Authentication(applicationIdentity, itemId, targetEnvironmnetType);
        }

        /// <summary>
        /// baseEndpointAuth becomes the RestClient base address as given, and paths such as /nonces
        /// are appended to it.
        /// </summary>
        public static IAuthentication Create(ApplicationIdentity applicationIdentity, string itemId, string baseEndpointAuth)
        {
            return new Plugins.ApiREST.Authentication(applicationIdentity, itemId, baseEndpointAuth);
        }
    }
}
