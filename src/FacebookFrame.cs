using UnityEngine;
using Facebook.Unity;
using TalnoRa.UI;

/// <summary>
/// The Facebook connect offer. Connect logs in through Facebook (at once when a session is already open), then
/// PlayFab with the Facebook account, and fetches the cloud save, which GetSaveFrame shows over this frame. The
/// frame closes when that flow ends with CloseFacebookFrameEvent.
/// </summary>
public class FacebookFrame : ScalingFrame
{
    public void DidPressConnect()
    {
        // Input stays off until the login answers; GetSaveFrame hides the loading indicator.
        this.Interactable = false;
        LoadingIndicator indicator = GameObject.FindGameObjectWithTag("LoadingIndicator").GetComponent<LoadingIndicator>();
        indicator.ShowLoading();
        if (FB.IsLoggedIn)
        {
            DidLogIn();
        }
        else
        {
            Bribedex.Singleton<SocialManager>.Instance.TryFBLogin(DidLogIn);
        }
    }

    void DidLogIn()
    {
        this.Interactable = true;
        PlayfabManager.Instance.PlayfabLoginWithFacebook();
        PlayfabManager.Instance.GetSaveFile();
    }

    public override void DidPressBack()
    {
        PPFrameManager.Instance.HideCurrent();
    }

    void OnEnable()
    {
        Bribedex.Singleton<EventManager>.Instance.AddListener<CloseFacebookFrameEvent>(DidClose);
    }

    void OnDisable()
    {
        if (Bribedex.Singleton<EventManager>.Instance != null)
        {
            Bribedex.Singleton<EventManager>.Instance.RemoveListener<CloseFacebookFrameEvent>(DidClose);
        }
    }

    /// <summary>
    /// Heard while GetSaveFrame is on top: its own close follows, so the two closes take both frames off.
    /// </summary>
    void DidClose(CloseFacebookFrameEvent closeEvent)
    {
        PPFrameManager.Instance.HideCurrent();
    }
}
