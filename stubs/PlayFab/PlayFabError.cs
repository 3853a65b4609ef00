// Stand-in for the PlayFab client SDK's error answer (PlayFab.PlayFabError).
using System.Collections.Generic;

namespace PlayFab {
    public class PlayFabError {
        public int HttpCode;
        public string HttpStatus;
        public string Error;
        public string ErrorMessage;
        public Dictionary<string, List<string>> ErrorDetails;
        public object CustomData;

        public override string ToString() {
            return Error + ": " + ErrorMessage;
        }
    }
}
