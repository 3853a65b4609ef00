/*
 * Hosts the venue panel and turns its button presses into navigation through the frame manager.
 * WillShow blocks input until the show animation ends. Most buttons hide or pop this frame, show
 * the frame one below the top again (the top bar, per the comments) and then open another screen,
 * such as the shop, stats or in-app currency. Play hides every frame and loads the Game scene.
 * SetVenue forwards the venue index to the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using TalnoRa.UI;
using Bribedex;
using PotionPunch.Audio;

/// <summary>
/// Venue frame.
/// </summary>
public class VenueFrame : ScalingFrame
{

    #region Member Variables

    [SerializeField]
    private VenuePanel panel;

    #endregion Memnber Variables

    #region Lifecycle

    protected override void WillShow()
    {
        base.WillShow();

        // Disable interaction until the animation IN is finished
        // need to be called before animation is triggered
        Interactable = false;
    }

    protected override void DidShow()
    {
        base.DidShow();
    }

    #endregion Lifecycle

    #region Control Callbacks

    /// <summary>
    /// Pops back to the map, then opens the shop on the venues category with the venue shown in the
    /// panel preselected.
    /// </summary>
    public void DidPressShop()
    {
        // Pop up until Map
        PPFrameManager.Instance.PopToIdentifier("MAPFRAME", true);

        // Show top bar
        PPFrameManager.Instance.FrameFromTop(1).Show(true /* animated */);

        // Buy Venue
        PPFrameManager.Instance.ShowShop(ShopItemCategory.Venues, panel.GetShownVenue().index);
    }

    public void DidPressPlay()
    {
        // Input is cut on the current frame before all frames are hidden without animation, so it
        // takes no further presses while the scene changes.
        PPFrameManager.Instance.CurrentFrame.Interactable = false;
        PPFrameManager.Instance.HideAll(false /* animated */);

        PPFrameManager.Instance.NavigateToScene("Game");
		// Raises a tutorial condition event keyed to the play press.
		EventManager.Instance.TriggerEvent(new TutorialConditionEvent("DID_PRESS_VENUES_PLAY"));
	}

	public void DidPressCoins()
	{
		PPFrameManager.Instance.HideCurrent(true);
		PPFrameManager.Instance.FrameFromTop(1).Show(true);
		PPFrameManager.Instance.ShowInAppCoins();
	}

	public void DidPressGems()
	{
		PPFrameManager.Instance.HideCurrent(true);
		PPFrameManager.Instance.FrameFromTop(1).Show(true);
		PPFrameManager.Instance.ShowInAppGems();
	}

    /// <summary>
    /// index is passed straight to the stats frame.
    /// </summary>
    public void DidPressStats(int index)
    {
        // Show top bar
        PPFrameManager.Instance.FrameFromTop(1).Show(true /* animated */);

        PPFrameManager.Instance.ShowStats(index);
    }

    public override void DidPressBack()
    {
        base.DidPressBack();
		PPFrameManager.Instance.HideCurrent(true);

        // Show top bar
        PPFrameManager.Instance.FrameFromTop(1).Show(true /* animated */);

		// Finds the blur background by tag and hides it only if it exists and has a
		// BlurShaderPanel.
		GameObject blur = GameObject.FindGameObjectWithTag("BlurBackground");
		if (blur != null && blur.GetComponent<BlurShaderPanel>() != null){
			blur.GetComponent<BlurShaderPanel>().HideBlur(true);
		}
	}

	public override void DidFocus()
	{
		base.DidFocus();
	}

    #endregion Control Callbacks

    #region Public Methods

    public void SetVenue(int index)
    {
        panel.SetVenueShown(index);
    }

    #endregion Public Methods
}
