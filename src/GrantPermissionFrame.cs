using UnityEngine;
using Bribedex;

using SmartLocalization;
using TalnoRa.UI;

using UnityEngine.UI;

public class GrantPermissionFrame : ScalingFrame
{
	[SerializeField] Text firstMessage;
	[SerializeField] Text secondMessage;
	[SerializeField] Text okayButtonText;
	[SerializeField] GameObject denyButton;
	[SerializeField] HorizontalLayoutGroup layoutGroup;

	NoodlePermissionGranter.NoodleAndroidPermission writeStoragePermission;

	//Determines whether the Deny button pressed after prompt or not
	bool nativeDenyIsPressed;

	void Awake()
	{
		if(Application.platform == RuntimePlatform.Android){
			// The native permission result arrives through this static callback, which is only
			// hooked up on Android.
			NoodlePermissionGranter.PermissionRequestCallback = CheckIfGrantedPermission;
		}
	}

	void Start()
	{
		firstMessage.gameObject.SetActive (true);
		secondMessage.gameObject.SetActive (false);

		denyButton.SetActive (false);
		layoutGroup.spacing = 80;

		layoutGroup.padding.left = 80;
		layoutGroup.padding.right = 80;

		nativeDenyIsPressed = false;

		okayButtonText.text = LanguageManager.Instance.GetTextValue("PermissionRequest.Okay");

		// When Android will not show the rationale, the deny button is shown at once. Android gives
		// no rationale before the first prompt either, so this alone doesn't count as a refusal.
		if (!NoodlePermissionGranter.CanShowRationale (writeStoragePermission)) {
			//Show deny button layout
			ShowDenyButton();
		}
	}

	public void DidPressPrivacyPolicy()
	{
		Application.OpenURL ("http://www.gamestudio.example/privacy-policy/");
	}

	public void DidPressOkay()
	{
		// If permission is already granted the frame closes; otherwise the system prompt is shown,
		// or app settings are opened when the prompt can no longer appear.
		if (NoodlePermissionGranter.CheckPermission (writeStoragePermission)) 
		{
			PPFrameManager.Instance.HideCurrent();

			// Call Whichever action depending on what action requested by the user for proper granting permission for this permission instance
			Bribedex.Singleton<EventManager>.Instance.TriggerEvent(new PermissionGrantedEvent());
		}
		else {
			// Until the prompt has been refused here, okay asks for the permission.
			if (!nativeDenyIsPressed || NoodlePermissionGranter.CanShowRationale (writeStoragePermission)) 
			{
				NoodlePermissionGranter.GrantPermission (writeStoragePermission);
			} 
			else 
			{
				NoodlePermissionGranter.RedirectToAppSettings ();
			}
		}
	}

	/// <summary>
	/// A deny here is remembered in saved settings as permanent, then the granted event still fires
	/// so the waiting action can carry on.
	/// </summary>
	public void DidPressDeny()
	{
        PhoneSettings.Instance.permissionPermanentlyDenied = true;
		PlayerManager.Instance.SaveSettings ();
		
		PPFrameManager.Instance.HideCurrent();
		Bribedex.Singleton<EventManager>.Instance.TriggerEvent(new PermissionGrantedEvent());
	}
	public override void DidPressBack()
	{
		base.DidPressBack();

		//If the native deny button was pressed, this is a permanent deny action
		if (nativeDenyIsPressed) 
		{
			PhoneSettings.Instance.permissionPermanentlyDenied = true;
			PlayerManager.Instance.SaveSettings ();

			PPFrameManager.Instance.HideCurrent();
			Bribedex.Singleton<EventManager>.Instance.TriggerEvent(new PermissionGrantedEvent());
		} 
		else 
		{
			PPFrameManager.Instance.HideCurrent();
			// Backing out before any native deny sends justOnce, so listeners can treat it as a
			// single skip rather than a permanent refusal.
			Bribedex.Singleton<EventManager>.Instance.TriggerEvent(new PermissionGrantedEvent(true));
		}
	}

	public void CheckIfGrantedPermission(bool granted)
	{
		if (granted) 
		{
			PPFrameManager.Instance.HideCurrent();

			// Call Whichever action depending on what action requested by the user for proper granting permission for this permission instance
			Bribedex.Singleton<EventManager>.Instance.TriggerEvent(new PermissionGrantedEvent());
		} 
		else 
		{
			// On refusal the frame switches to the second message and the two-button layout.
			nativeDenyIsPressed = true;
			firstMessage.gameObject.SetActive (false);
			secondMessage.gameObject.SetActive (true);
			ShowDenyButton ();
		}
	}

	public void ShowDenyButton()
	{
		denyButton.SetActive (true);
		// Two buttons need tighter spacing and no side padding; Start uses 80 for the
		// single-button layout.
		layoutGroup.spacing = 20;

		layoutGroup.padding.left = 0;
		layoutGroup.padding.right = 0;

		okayButtonText.text = LanguageManager.Instance.GetTextValue("PermissionRequest.GrantPermission");
	}

}

public class PermissionGrantedEvent : GameEvent
{
	public bool justOnce;
	public PermissionGrantedEvent(){
	}
	public PermissionGrantedEvent(bool justOnce){
		this.justOnce = justOnce;
	}
}
