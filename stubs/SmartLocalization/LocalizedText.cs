// Stand-in for SmartLocalization's LocalizedText component (SmartLocalization.Editor), with the project's additions
// SetKey and SetParameters: sets the Text on its object to the localized text of localizedKey, formatted with the
// parameters, on Start, on OnEnable, on SetKey/SetParameters and when the language changes.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace SmartLocalization.Editor {
    public class LocalizedText : MonoBehaviour {
        public string localizedKey = "INSERT_KEY_HERE";

        string[] parameters;
        bool started;

        void Start() {
            started = true;
            LanguageManager.Instance.OnChangeLanguage += OnChangeLanguage;
            Refresh();
        }

        void OnEnable() {
            if (started) Refresh();
        }

        void OnDestroy() {
            if (started && LanguageManager.HasInstance) LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
        }

        void OnChangeLanguage(LanguageManager languageManager) {
            Refresh();
        }

        public void SetKey(string key) {
            localizedKey = key;
            Refresh();
        }

        public void SetParameters(string[] parameters) {
            this.parameters = parameters;
            Refresh();
        }

        void Refresh() {
            Text textObject = GetComponent<Text>();
            if (textObject == null) return;
            string value = LanguageManager.Instance.GetTextValue(localizedKey);
            if (value != null && parameters != null && parameters.Length > 0) {
                try {
                    value = string.Format(value, parameters);
                } catch (FormatException) {
                }
            }
            textObject.text = value;
        }
    }
}
