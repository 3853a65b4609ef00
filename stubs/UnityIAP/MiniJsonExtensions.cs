// Stand-in for Unity IAP's MiniJSON helpers (UnityEngine.Purchasing.MiniJsonExtensions): parses through MiniJSON.Json.
using System.Collections.Generic;

namespace UnityEngine.Purchasing {
    public static class MiniJsonExtensions {
        public static Dictionary<string, object> HashtableFromJson(this string json) {
            return MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
        }
    }
}
