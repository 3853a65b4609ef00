/*
 * Keeps one localization manager alive and picks the game's language. On first start it stores a
 * code derived from the device language under LANGUAGE_SELECTED. It then applies whatever code is
 * stored through SmartLocalization's LanguageManager, and RefreshLanguage repeats that step on
 * demand.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using Bribedex;

public class LocalizationManager : Singleton<LocalizationManager>
{
	private void Awake()
	{
        // A duplicate copy destroys its own GameObject; only the registered instance calls
        // Initialize.
        if (Instance != null)
        {
            if (Instance == this)
            {
                Initialize();
            }
            else
            {
                Destroy(this.gameObject);
            }
        }
	}

    private void Initialize()
    {
        LanguageManager.SetDontDestroyOnLoad();
    }

	// Use this for initialization
	void Start()
    {
        // Only an empty stored value is replaced, so a language stored earlier is kept.
        if (PlayerData.Instance.GetStringValueForKey("LANGUAGE_SELECTED") == string.Empty)
        {
            PlayerData.Instance.SetStringValueForKey("LANGUAGE_SELECTED", GetSystemLanguageCode());
        }

        LanguageManager.Instance.ChangeLanguage(PlayerData.Instance.GetStringValueForKey("LANGUAGE_SELECTED"));
	}

    /// <summary>
    /// Both Chinese variants give zh-CHS and Portuguese gives pt-BR; any unlisted language falls
    /// back to en.
    /// </summary>
    string GetSystemLanguageCode()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.English:
                return "en";
            case SystemLanguage.French:
                return "fr";
            case SystemLanguage.German:
                return "de";
            case SystemLanguage.Portuguese:
                return "pt-BR";
            case SystemLanguage.Russian:
                return "ru";
            case SystemLanguage.Italian:
                return "it";
            case SystemLanguage.Japanese:
                return "ja";
            case SystemLanguage.ChineseSimplified:
                return "zh-CHS";
            case SystemLanguage.ChineseTraditional:
                return "zh-CHS";
            case SystemLanguage.Korean:
                return "ko";
            default:
                return "en";
        }
    }

    public void RefreshLanguage()
    {
        if (PlayerData.Instance.GetStringValueForKey("LANGUAGE_SELECTED") == string.Empty)
        {
            PlayerData.Instance.SetStringValueForKey("LANGUAGE_SELECTED", GetSystemLanguageCode());
        }

        LanguageManager.Instance.ChangeLanguage(PlayerData.Instance.GetStringValueForKey("LANGUAGE_SELECTED"));
    }
}
