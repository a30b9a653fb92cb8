// Stand-in for Facebook.Unity.AccessToken: the token of the stand-in login.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public class AccessToken
    {
        /// <summary>
        /// Publicly settable in this stub; the SDK's setter is internal.
        /// </summary>
        public static AccessToken CurrentAccessToken { get; set; }

        public string TokenString { get; private set; }

        public string UserId { get; private set; }

        public IEnumerable<string> Permissions { get; private set; }

        public AccessToken(string tokenString, string userId, IEnumerable<string> permissions)
        {
            TokenString = tokenString;
            UserId = userId;
            Permissions = permissions;
        }
    }
}
