/*
 * Settings controls: volume sliders, a language dropdown behind a confirmation modal, a save reset
 * behind a five-second countdown, and Facebook disconnect. Start seeds the controls from
 * AudioManager and PlayerData and builds dropdown entries in LanguageList order, so a dropdown
 * index maps straight to languages[index]. A language change applies only on the yes button; the
 * no button puts the dropdown back on the saved language.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Bribedex;
using Facebook.Unity;

public class OptionsPanel : MonoBehaviour {
	[SerializeField] private OptionsFrame optionsFrame;
	[SerializeField] private Dropdown languageDropdown;
	[SerializeField] private Slider musicSlider;
	[SerializeField] private Slider soundSlider;
	[SerializeField] private Text playfabIdText;
	[SerializeField] private Text gameVersionText;
	[SerializeField] private Button fbDisconnectButton;
	[SerializeField] private Button mainMenuButton;
	[SerializeField] private GameObject fbDisconnectModal;
	[SerializeField] private Button resetButton;
	[SerializeField] private GameObject resetModalWarning;
	[SerializeField] private Button yesResetButton;
	[SerializeField] private Text yesResetText;
	[SerializeField] private GameObject resetModalComplete;
	[SerializeField] private LanguageList languageList;
	[SerializeField] private GameObject changeLanguageModal;
	[SerializeField] private Text gameVersion;

	/// <summary>
	/// Handle of the running countdown, so the no button can stop it.
	/// </summary>
	private Coroutine resetRoutine;
	private LanguageData[] languages;
	/// <summary>
	/// Code picked in the dropdown, pending confirmation; only ChangeLanguageYesPressed applies it.
	/// </summary>
	private string languageSelected;
	public bool disableMainMenu = false;
	// Use this for initialization
	void Start () {
		musicSlider.value = AudioManager.musicVolume;
		soundSlider.value = AudioManager.sfxVolume;
		playfabIdText.text = "Playfab ID: " + PlayerData.Instance.GetStringValueForKey("PLAYFAB_ID");
		gameVersionText.GetComponent<SmartLocalization.Editor.LocalizedText>().SetParameters(new string[] { Application.version });
		gameVersionText.GetComponent<SmartLocalization.Editor.LocalizedText>().SetKey("Settings.GameVersion");
		if (FB.IsLoggedIn == false) {
			fbDisconnectButton.gameObject.SetActive(false);
		}
		if (disableMainMenu == true) {
			mainMenuButton.gameObject.SetActive(false);
		}
		languages = languageList.GetLanguages();
		var options = new System.Collections.Generic.List<Dropdown.OptionData>();
		foreach (var info in languages)
		{
			options.Add(new Dropdown.OptionData(info.localizedName));
		}
		languageDropdown.options = options;
		SetLanguageShown();
	}

	/// <summary>
	/// Selects the entry whose code equals LANGUAGE_SELECTED; with no match, the dropdown keeps its
	/// current value.
	/// </summary>
	private void SetLanguageShown () {
		for (int i = 0; i < languages.Length; i++) {
			if (PlayerData.Instance.GetStringValueForKey("LANGUAGE_SELECTED") == languages[i].code) {
				languageDropdown.value = i;
				break;
			}
		}
	}

	/// <summary>
	/// Opens the modal only when the pick differs from the saved language, so picking it again does
	/// nothing.
	/// </summary>
	public void LanguageSelectionChanged (int index) {
		languageSelected = languages[index].code;
		if (PlayerData.Instance.GetStringValueForKey("LANGUAGE_SELECTED") != languageSelected) {
			changeLanguageModal.SetActive(true);
		}
	}

	public void ChangeLanguagePressed() {
		Debug.Log("Current Language: " + PlayerData.Instance.GetStringValueForKey("LANGUAGE_SELECTED"));
		Debug.Log("Chosen Language: " + languageSelected);
		if (PlayerData.Instance.GetStringValueForKey("LANGUAGE_SELECTED") != languageSelected) {
			changeLanguageModal.SetActive(true);
		}   
	}

	public void ChangeLanguageYesPressed() {
		SmartLocalization.LanguageManager.Instance.ChangeLanguage(languageSelected);
		PlayerData.Instance.SetStringValueForKey("LANGUAGE_SELECTED", languageSelected);
		PlayerManager.Instance.Save();
		changeLanguageModal.gameObject.SetActive(false);
		SetLanguageShown();
	}
	public void ChangeLanguageNoPressed() {
		changeLanguageModal.SetActive(false);
		SetLanguageShown();
	}

	public void MusicVolumeChanged(float value) {
		Singleton<AudioManager>.Instance.SetMusicVolume(value);
	}

	public void SoundVolumeChanged(float value) {
		Singleton<AudioManager>.Instance.SetSFXVolume(value);
	}

	public void ResetButtonPressed() {
		resetModalWarning.SetActive(true);
		resetRoutine = StartCoroutine(ButtonCountdown());
	}

	public void ResetDataYesPressed() {
		// Clears saves, ends any Facebook session, then logs in again by device id before showing
		// the completion modal, whose button leads to the main menu through ReturnToMainMenu.
		PlayerManager.Instance.ClearSaveData();
		if (FB.IsLoggedIn) {
			FB.LogOut();
		}
		Singleton<PlayfabManager>.Instance.LoginWithDeviceID();
		resetModalWarning.SetActive(false);
		resetModalComplete.SetActive(true);
	}
	
	public void ResetDataNoPressed() {
		resetModalWarning.SetActive(false);
		// The yes button stays disabled after stopping; the next reset press restarts the
		// countdown, which disables it first anyway.
		StopCoroutine(resetRoutine);
	}

	public void ReturnToMainMenu() {
		resetModalComplete.SetActive(false);
		optionsFrame.DidPressMainMenu();
	}

	/// <summary>
	/// Disables yes for five seconds and shows the remaining count as a parameter, (5), (4), (3),
	/// (2), (1) at one-second steps, then clears it and enables the button.
	/// </summary>
	public IEnumerator ButtonCountdown() {
		yesResetButton.interactable = false;
		float startTime = 5.0f;
		while (startTime > 0) {
			yesResetText.GetComponent<SmartLocalization.Editor.LocalizedText>().SetParameters(new string[] { "(" + startTime + ")" });
			yesResetText.GetComponent<SmartLocalization.Editor.LocalizedText>().SetKey("Settings.Yes");
			yield return new WaitForSeconds(1);
			startTime--;
		}
		yesResetText.GetComponent<SmartLocalization.Editor.LocalizedText>().SetParameters(new string[] { string.Empty });
		yesResetText.GetComponent<SmartLocalization.Editor.LocalizedText>().SetKey("Settings.Yes");
		yesResetButton.interactable = true;
	}

	public void FbDisconnectPressed() {
		fbDisconnectModal.SetActive(true);
	}

	public void FbDisconnectYesPressed() {
		FB.LogOut();
		fbDisconnectModal.gameObject.SetActive(false);
		// The button is hidden because there is no session left to disconnect.
		fbDisconnectButton.gameObject.SetActive(false);
	}
	
	public void FbDisconnectNoPressed() {
		fbDisconnectModal.SetActive(false);
	}
}
