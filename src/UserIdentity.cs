/*
 * Immutable result of a successful login. It holds the application identity the authenticator was
 * built with, the access token from /tokens and the credential's Id.
 */
using System;

namespace LorbeZo.Security
{
    public class UserIdentity
    {

        public UserIdentity(ApplicationIdentity applicationIdentity, string token, string userId)
        {
            ApplicationIdentity = applicationIdentity;
            Token = token;
            UserId = userId;
        }

        public ApplicationIdentity ApplicationIdentity { get; private set; }
        public string Token { get; private set; }
        public string UserId { get; private set; }


    }
}
