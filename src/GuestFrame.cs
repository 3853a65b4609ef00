/*
 * Frame for the guest panel, whose show sequence waits for the guest asset bundle before it
 * finishes. AnimateShow calls WillShow and starts the bundle load, then waits until DidLoadBundle
 * sets the flag. It pauses 0.25 seconds, runs the optional show animation and ends with DidShow.
 * DidFocus darkens the blur. Back closes the panel, hides the frame, clears the blur and raises a
 * tutorial condition, and the other buttons open the gacha or currency shops.
 */
using UnityEngine;
using SmartLocalization;
using TalnoRa.UI;
using Lanretor.AssetLoader;
using System.Collections;
using Lanretor.AssetLocation;

public class GuestFrame : ScalingFrame
{
	[SerializeField]
	private GuestPanel guestPanel;

	private bool didLoadGuest;

	public BundleLocation guestAssets;

	protected override IEnumerator AnimateShow(bool shouldAnimate)
	{
		WillShow();

		// The flag is reset before each load so that a completion left over from an earlier show
		// cannot skip the wait.
		didLoadGuest = false;
		AssetLoader.Instance.LoadAssetBundle(guestAssets.assetBundleName, DidLoadBundle);

		yield return new WaitUntil(() => didLoadGuest);

		yield return new WaitForSeconds(0.25f);

		guestPanel.FinishedShowing();
		if (shouldAnimate)
		{
			// Any running animation is stopped first so that only one ShowRoutine owns
			// animationRoutine; it is cleared once the routine ends.
			if (animationRoutine != null)
			{
				StopCoroutine(animationRoutine);
			}
			animationRoutine = StartCoroutine(ShowRoutine());
			yield return animationRoutine;
			animationRoutine = null;
		}
		// Waits one frame before DidShow.
		yield return null;

		DidShow();
	}

	private void DidLoadBundle(string bundlename)
	{
		didLoadGuest = true;
	}

	public override void DidPressBack()
	{
		Debug.Log ("DID PRESS BACK ON " + Identifier);
		base.DidPressBack();

		guestPanel.OnClose ();

		PPFrameManager.Instance.HideCurrent();


        GameObject blurPanel = GameObject.FindGameObjectWithTag("BlurBackground");
        if (blurPanel != null && blurPanel.GetComponent<BlurShaderPanel>() != null)
        {
            blurPanel.GetComponent<BlurShaderPanel>().HideBlur();
        }

		Bribedex.Singleton<EventManager>.Instance.TriggerEvent(new TutorialConditionEvent("DID_PRESS_GUEST_BACK"));
	}
	protected override void WillShow(){
		base.WillShow ();
		Debug.Log ("WILL SHOW");
	}
	protected override void DidShow(){
		base.DidShow ();
		guestPanel.FinishedShowing ();
		Debug.Log ("DID SHOW");
	}


    public override void DidFocus()
    {
        base.DidFocus();

        GameObject blurPanel = GameObject.FindGameObjectWithTag("BlurBackground");
        if (blurPanel != null && blurPanel.GetComponent<BlurShaderPanel>() != null)
        {
            blurPanel.GetComponent<BlurShaderPanel>().ShowDarkerBlur();
        }
        guestPanel.DidFocus();
    }

	public void DidPressGachaMail()
	{
		PPFrameManager.Instance.ShowGachaUI();
		Bribedex.Singleton<EventManager>.Instance.TriggerEvent(new TutorialConditionEvent("DID_PRESS_GATCHA_MAIL"));
	}

    public void OpenCurrencyFrame(CurrencyType type)
    {
        // Pops back to the map frame first, so the shop opens over the map. Coin opens the coin
        // shop and raises a tutorial condition; every other currency type opens the gem shop.
        PPFrameManager.Instance.PopToIdentifier("MAPFRAME");

		if (type == CurrencyType.Coin)
		{
			PPFrameManager.Instance.ShowInAppCoins();
			Bribedex.Singleton<EventManager>.Instance.TriggerEvent(new TutorialConditionEvent("DID_PRESS_SHOP_INAPP"));
		}
		else
		{
			PPFrameManager.Instance.ShowInAppGems();
		}
    }
}
