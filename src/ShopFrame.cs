using UnityEngine;
using TalnoRa.UI;

/// <summary>
/// The upgrade shop: a ShopPanel with the Items and Venues tabs, opened on a category and entry
/// (for venues, the venue's index). The coins and gems buttons, also reached from the purchase
/// modal, open the in-app store as VenueFrame's do.
/// </summary>
public class ShopFrame : ScalingFrame
{
	[SerializeField]
	private ShopPanel shopPanel;

	public void SetCategory(ShopItemCategory category, int index)
	{
		shopPanel.SetCategory(category, index);
	}

	public void DidPressItems()
	{
		shopPanel.ShowItems();
	}

	public void DidPressVenues()
	{
		shopPanel.ShowVenues();
	}

	public void DidPressCoins()
	{
		PPFrameManager.Instance.HideCurrent(true);
		ShowTopBar();
		PPFrameManager.Instance.ShowInAppCoins();
	}

	public void DidPressGems()
	{
		PPFrameManager.Instance.HideCurrent(true);
		ShowTopBar();
		PPFrameManager.Instance.ShowInAppGems();
	}

	/// <summary>
	/// Closes the shop, shows the top bar again and lifts the blur.
	/// </summary>
	public override void DidPressBack()
	{
		base.DidPressBack();
		PPFrameManager.Instance.HideCurrent(true);

		ShowTopBar();

		GameObject blur = GameObject.FindGameObjectWithTag("BlurBackground");
		if (blur != null && blur.GetComponent<BlurShaderPanel>() != null)
		{
			blur.GetComponent<BlurShaderPanel>().HideBlur(true);
		}
	}

	/// <summary>
	/// The top bar is the frame under the one revealed, when there is one.
	/// </summary>
	private void ShowTopBar()
	{
		if (PPFrameManager.Instance.FrameCount() > 1)
		{
			PPFrameManager.Instance.FrameFromTop(1).Show(true);
		}
	}
}
