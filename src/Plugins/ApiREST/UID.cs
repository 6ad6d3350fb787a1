/*
 * Makes a random ID for request headers: a GUID's 16 bytes encode to 24 Base64 characters, and
 * dropping the trailing "==" leaves 22.
 */
using System;

namespace LorbeZo.Security.Plugins.ApiREST
{
    static class UID
    {
        internal static string Generate()
        {
            string uuid = Convert.ToBase64String(Guid.NewGuid().ToByteArray());
            return uuid.Remove(uuid.Length - 2);
        }
    }
}
