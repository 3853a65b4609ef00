// Stand-in for the Facebook SDK's access token (Facebook.Unity.AccessToken): the local user's session, or null when
// nobody is logged in.
using System.Collections.Generic;

namespace Facebook.Unity {
    public class AccessToken {
        public string UserId { get; private set; }
        public string TokenString { get; private set; }
        public IEnumerable<string> Permissions { get; private set; }

        internal AccessToken(string userId, IEnumerable<string> permissions) {
            UserId = userId;
            TokenString = "local-token-" + userId;
            Permissions = new List<string>(permissions ?? new string[0]);
        }

        public static AccessToken CurrentAccessToken {
            get { return FB.LoadSession(); }
        }
    }
}
