// Stand-in for SmartLocalization's LanguageManager (SmartLocalization): a MonoBehaviour singleton made on first use
// that loads the language file <EngineHost.ResourcesFolder>/Languages/Language.<code>.json, a flat JSON object of key
// to text ({"Common.FREE": "Free", …}); English ("en") at first. GetTextValue answers the key itself when the file has
// no such key. ChangeLanguage switches to another file (an unknown language keeps the current one) and tells
// OnChangeLanguage.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace SmartLocalization {
    public delegate void ChangeLanguageEventHandler(LanguageManager thisLanguageManager);

    public class LanguageManager : MonoBehaviour {
        public const string DefaultLanguage = "en";

        static LanguageManager instance;

        public ChangeLanguageEventHandler OnChangeLanguage;

        Dictionary<string, string> texts = new Dictionary<string, string>();

        public static LanguageManager Instance {
            get {
                if (instance == null) {
                    GameObject go = new GameObject("LanguageManager");
                    instance = go.AddComponent<LanguageManager>();
                    instance.Load(DefaultLanguage);
                }
                return instance;
            }
        }

        // Whether the singleton exists now, without making one.
        internal static bool HasInstance {
            get { return instance != null; }
        }

        public static void SetDontDestroyOnLoad() {
            DontDestroyOnLoad(Instance.gameObject);
        }

        static string FileFor(string languageCode) {
            return Path.Combine(EngineHost.ResourcesFolder, "Languages", "Language." + languageCode + ".json");
        }

        bool Load(string languageCode) {
            string file = FileFor(languageCode);
            if (!File.Exists(file)) {
                Debug.LogError("LanguageManager: no language file " + file);
                return false;
            }
            texts = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) ?? new Dictionary<string, string>();
            return true;
        }

        public string GetTextValue(string key) {
            string value;
            if (key != null && texts.TryGetValue(key, out value)) return value;
            return key;
        }

        public void ChangeLanguage(string languageCode) {
            if (!Load(languageCode)) return;
            if (OnChangeLanguage != null) OnChangeLanguage(this);
        }

        void OnDestroy() {
            if (instance == this) instance = null;
        }
    }
}
