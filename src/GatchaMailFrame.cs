using UnityEngine;
using UnityEngine.UI;
using TalnoRa.UI;
using SmartLocalization;

/// <summary>
/// Gacha mail, opened over the guest frame: for Balance.Gatchacost() the player draws a guest by
/// rarity weight (GuestList.RandomWeightedData), whose level goes up by one (up to the guest
/// maximum); the draw is saved and the drawn guest is shown. Without the coins it offers the
/// currency store through the purchase modal, as BuyingPanel does.
/// </summary>
public class GatchaMailFrame : ScalingFrame, ICurrencyPurchase
{
	[SerializeField]
	private GuestList guestList;
	[SerializeField]
	private Text costText;
	[SerializeField]
	private GameObject resultContainer;
	[SerializeField]
	private Text guestNameText;
	[SerializeField]
	private Text guestRarityText;
	[SerializeField]
	private Text guestLevelText;

	/// <summary>
	/// The GuestPurchaseModal shown when the player cannot pay; without one the store opens at
	/// once.
	/// </summary>
	public GameObject modalPrefab;

	protected override void WillShow()
	{
		base.WillShow();

		if (costText != null)
		{
			costText.text = TalnoRa.Constants.Constants.FormattedCoins(Balance.Gatchacost().cost);
		}
		if (resultContainer != null)
		{
			resultContainer.SetActive(false);
		}
	}

	/// <summary>
	/// The level is raised before spending, and both go into one save, as in GuestPanel.DidPressBuy.
	/// </summary>
	public void DidPressOpen()
	{
		CurrencyCost cost = Balance.Gatchacost();
		if (!PlayerData.Instance.CanBuy(cost))
		{
			ShowPurchaseModal(cost.type);
			return;
		}

		GuestShopData guest = guestList.RandomWeightedData();
		int level = Mathf.Min(PlayerData.Instance.GetGuestLevel(guest.key) + 1, Balance.guestMaxLevel);
		PlayerData.Instance.SetGuestLevel(guest.key, level);

		PlayerData.Instance.Spend(cost);
		PlayerManager.Instance.Save();
		Bribedex.Singleton<EventManager>.Instance.TriggerEvent(new RefreshCurrencyEvent());

		ShowResult(guest, level);
	}

	private void ShowResult(GuestShopData guest, int level)
	{
		if (resultContainer != null)
		{
			resultContainer.SetActive(true);
		}
		if (guestNameText != null)
		{
			guestNameText.text = LanguageManager.Instance.GetTextValue(guest.nameKey);
		}
		if (guestRarityText != null)
		{
			guestRarityText.text = guest.guestRarity.ToString();
		}
		if (guestLevelText != null)
		{
			guestLevelText.text = level.ToString();
		}
	}

	private void ShowPurchaseModal(CurrencyType type)
	{
		if (modalPrefab == null)
		{
			OpenCurrencyFrame(type);
			return;
		}

		GameObject modalObject = Instantiate(modalPrefab);

		modalObject.transform.SetParent(transform);
		modalObject.transform.localScale = Vector3.one;

		RectTransform modalRect = modalObject.transform as RectTransform;
		if (modalRect != null)
		{
			modalRect.offsetMin = Vector2.zero;
			modalRect.offsetMax = Vector2.zero;
		}

		GuestPurchaseModal modal = modalObject.GetComponent<GuestPurchaseModal>();
		modal.purchaser = this;
		modal.SetFrame(this);
		modal.SetPurchaseData(type);
	}

	public void DidPressMore(CurrencyType type)
	{
		OpenCurrencyFrame(type);
	}

	/// <summary>
	/// Pops back to the map frame first so the purchase screen opens over the map, as
	/// GuestFrame.OpenCurrencyFrame does.
	/// </summary>
	public void OpenCurrencyFrame(CurrencyType type)
	{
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

	public override void DidPressBack()
	{
		base.DidPressBack();
		PPFrameManager.Instance.HideCurrent(true);
	}
}
