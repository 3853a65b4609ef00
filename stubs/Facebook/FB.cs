// Stand-in for the Facebook SDK (Facebook.Unity.FB): init succeeds, asynchronously as the SDK's does (on the next frame,
// through the SDK's own object, which lives as long as the run), and logging in succeeds for the local user (id from
// the environment variable GAME_USER_ID, default "local-user"). The session is kept in the save folder
// (Application.persistentDataPath/facebook/session.txt), so it outlives a restart as the SDK's does, until LogOut.
// The graph query `me` answers the local user's profile (the id, and the gender from GAME_USER_GENDER when set); other
// graph queries answer an empty result; app requests answer cancelled (nobody picks friends headless).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Facebook.Unity {
    public static class FB {
        static FacebookGameObject sdk;

        public static bool IsInitialized {
            get { return sdk != null && sdk.initialized; }
        }

        public static bool IsLoggedIn {
            get { return IsInitialized && File.Exists(SessionPath); }
        }

        static string SessionPath {
            get { return Path.Combine(Application.persistentDataPath, "facebook", "session.txt"); }
        }

        static string LocalUserId {
            get {
                string id = Environment.GetEnvironmentVariable("GAME_USER_ID");
                return string.IsNullOrEmpty(id) ? "local-user" : id;
            }
        }

        // The saved session: the user id on the first line, then one granted permission a line.
        internal static AccessToken LoadSession() {
            if (!IsLoggedIn) return null;
            string[] lines = File.ReadAllLines(SessionPath);
            if (lines.Length == 0) return null;
            List<string> permissions = new List<string>();
            for (int i = 1; i < lines.Length; i++) if (lines[i].Length > 0) permissions.Add(lines[i]);
            return new AccessToken(lines[0], permissions);
        }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null) {
            if (sdk == null) {
                GameObject go = new GameObject("UnityFacebookSDKPlugin");
                UnityEngine.Object.DontDestroyOnLoad(go);
                sdk = go.AddComponent<FacebookGameObject>();
            }
            sdk.StartCoroutine(FinishInit(onInitComplete));
        }

        static IEnumerator FinishInit(InitDelegate onInitComplete) {
            yield return null;
            if (!sdk.initialized) Debug.Log("FB: initialised");
            sdk.initialized = true;
            if (onInitComplete != null) onInitComplete();
        }

        public static void ActivateApp() {
            Debug.Log("FB: app activated");
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null) {
            if (!IsInitialized) throw new InvalidOperationException("Facebook object is not yet loaded. Did you call FB.Init()?");
            List<string> lines = new List<string>();
            lines.Add(LocalUserId);
            if (permissions != null) lines.AddRange(permissions);
            Directory.CreateDirectory(Path.GetDirectoryName(SessionPath));
            File.WriteAllLines(SessionPath, lines);
            AccessToken token = LoadSession();
            Debug.Log("FB: logged in as " + token.UserId);
            if (callback != null) {
                Result result = new Result { AccessToken = token, RawResult = "{\"user_id\":\"" + token.UserId + "\"}" };
                result.ResultDictionary["user_id"] = token.UserId;
                callback(result);
            }
        }

        public static void LogOut() {
            if (File.Exists(SessionPath)) File.Delete(SessionPath);
            Debug.Log("FB: logged out");
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null) {
            Debug.Log("FB: graph " + method + " " + query);
            if (callback == null) return;
            Result result = new Result();
            if (!IsLoggedIn) {
                result.Error = "No active session";
                result.RawResult = "{\"error\":\"No active session\"}";
            } else if (query.Split('?')[0] == "me") {
                result.ResultDictionary["id"] = LoadSession().UserId;
                string gender = Environment.GetEnvironmentVariable("GAME_USER_GENDER");
                if (!string.IsNullOrEmpty(gender)) result.ResultDictionary["gender"] = gender;
                result.RawResult = System.Text.Json.JsonSerializer.Serialize(result.ResultDictionary);
            }
            callback(result);
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null) {
            Debug.Log("FB: app request \"" + message + "\"");
            if (callback == null) return;
            Result result = new Result { Cancelled = true, RawResult = "{\"cancelled\":true}" };
            result.ResultDictionary["cancelled"] = true;
            callback(result);
        }
    }

    // The SDK's object in the scene; init completes through it.
    class FacebookGameObject : MonoBehaviour {
        internal bool initialized;
    }
}
