/*
 * Holds the calling application's user agent, code and version, set once at construction; the REST
 * plugin sends all three as headers on every request it makes.
 */
using System;

namespace LorbeZo.Security
{
    public class ApplicationIdentity
    {

        public ApplicationIdentity(string userAgent, string applicationCode, string applicationVersion)
        {
            UserAgent = userAgent;
            ApplicationCode = applicationCode;
            ApplicationVersion = applicationVersion;
        }

        public string UserAgent { get; private set; }
        public string ApplicationCode { get; private set; }
        public string ApplicationVersion { get; private set; }

    }
}
