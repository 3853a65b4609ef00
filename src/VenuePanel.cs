/*
 * Fills the venue detail panel for one venue and handles its buttons. SetVenueShown picks one of
 * three layouts: coming soon for indexes 4 and up, stats and goals for an unlocked venue, or an
 * unlock view with prices and a 30-day requirement on the previous venue. Buying needs enough of
 * all three currencies and the day requirement. It then spends the costs, raises the unlocked
 * count, sets the venue's upgrade keys and redraws the panel. If buying is not possible, it opens
 * a purchase modal for the first currency that is short. Progress is read and written through
 * PlayerData keys built from the venue index, such as "VENUE2_DAYS".
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Bribedex;
using PotionPunch.Audio;
using SmartLocalization;
using SmartLocalization.Editor;
using TalnoRa.Constants;
using static MapVenue;
using Lanretor.AssetLocation;

public class VenuePanel : MonoBehaviour
{

	#region Member Variables

	[SerializeField]
	private VenueFrame venueFrame;

	[SerializeField]
	private VenueList venueTemplates;
    [SerializeField]
    private UnlockList unlockList;
	[SerializeField]
	private LeaderboardsList leaderboardsList;

	[SerializeField]
	private Button playButton;
	[SerializeField]
	private Image venueImage;
	[SerializeField]
	private Text venueName;

	[SerializeField]
	private GameObject mainPanel;
	[SerializeField]
	private GameObject comingSoonPanel;
	[SerializeField]
	private GameObject infoPanel;

	[SerializeField]
	private GameObject unlockPanel;
	[SerializeField]
	private Text descriptionText;

	[SerializeField]
	private GameObject coinPriceContainer;
	[SerializeField]
	private Text coinPriceText;

	[SerializeField]
	private GameObject rubyPriceContainer;
	[SerializeField]
	private Text rubyPriceText;

	[SerializeField]
	private GameObject sapphirePriceContainer;
	[SerializeField]
	private Text sapphirePriceText;

	[SerializeField]
	private Button unlockButton;

	[SerializeField]
	private Image progressImage;

	[SerializeField]
	private Button upgradeButton;
	[SerializeField]
	private Text customersStat;
	[SerializeField]
	private Text earningsStat;
	[SerializeField]
	private Text daysStat;
	[SerializeField]
	private Text dayConditionText;

	[SerializeField]
	private VenueFrame frame;

	[SerializeField]
	private List<GoalItem> goalItems;

    /// <summary>
    /// The venue on screen. SetVenueShown sets it, and the buy, switch and shop paths read it, so
    /// SetVenueShown must run before any of them.
    /// </summary>
    private VenueData venueData;

	[SerializeField]
	private GameObject purchaseModalPrefab;

    /// <summary>
    /// Kept in a field so the bundle callback knows which sprite to take.
    /// </summary>
    AssetLocation thumbnailLocation;

	[SerializeField]
	private Text highScoreText;
	[SerializeField]
	private Button highScoreButton;
	[SerializeField]
	private Button leaderboardsButton;

	[SerializeField]
	private GameObject leaderboardsUnavailablePanel;
    #endregion Member Variables

    #region Lifecycle

    void Start()
    {
		leaderboardsUnavailablePanel.SetActive(false);
    }

    #endregion Lifecycle

    #region Asset Callback
    /// <summary>
    /// Bundle-load callback. It ignores the bundle name and loads the sprite named in
    /// thumbnailLocation.
    /// </summary>
    private void DidLoadBundle(string bundlename)
    {
        venueImage.sprite = Lanretor.AssetLoader.AssetLoader.Instance.ObjectForKey<Sprite>(thumbnailLocation.assetName, typeof(Sprite));
    }
    #endregion Asset Callback

    #region Public Methods

    public void SetVenueShown(int venueIndex)
	{
        // venueIndex indexes the full venue list, not only the unlocked venues.
        venueData = venueTemplates.GetVenueList()[venueIndex];
        thumbnailLocation = venueData.thumbnail;
        // The thumbnail bundle loads asynchronously. DidLoadBundle reads thumbnailLocation, so it must
        // be set before this call.
        Lanretor.AssetLoader.AssetLoader.Instance.LoadAssetBundle(venueData.thumbnail.assetBundleName, DidLoadBundle);

		venueName.text = LanguageManager.Instance.GetTextValue(venueData.key);

		// Availability is checked before unlock state, so an index of 4 or higher always shows
		// coming soon.
		if (!IsVenueAvailable(venueData.index))
		{
			comingSoonPanel.SetActive(true);
			mainPanel.SetActive(false);

			playButton.gameObject.SetActive(false);
			highScoreButton.gameObject.SetActive(false);
			leaderboardsButton.gameObject.SetActive(false);
		}
        else if (IsVenueUnlocked(venueData.index))
		{
			comingSoonPanel.SetActive(false);
			infoPanel.SetActive(true);
			unlockPanel.SetActive(false);

			//Upgrades
			StatsTracker.TrackUpgradeVenueGoals(venueData.venueGoals, venueData.index);

			progressImage.fillAmount = 0;
            for (int i = 0; i < venueData.venueGoals.Length; i++)
            {
                VenueGoal goal = venueData.venueGoals[i];

                // Progress is the tracked stat divided by the required amount, capped at 1. The
                // int is cast to float first, so 3 of 10 gives 0.3 rather than 0.
                float progress = (float)PlayerData.Instance.GetStatInt(goal.conditionKey) / goal.amountRequired;
                progress = Mathf.Min(progress, 1f);

                // goalItems[i] pairs with venueGoals[i], so the list needs at least as many
                // entries as the venue has goals.
                goalItems[i].goalText.GetComponent<LocalizedText>().SetKey(goal.description);
                // The required amount is passed as the localized text's only parameter.
                goalItems[i].goalText.GetComponent<LocalizedText>().SetParameters(new string[] { "" + goal.amountRequired });
                goalItems[i].goalText.text = goal.description;

                // Set progress indicator
                goalItems[i].goalProgressFill.fillAmount = progress;
				// Each goal adds an equal share to the overall bar. With four goals at 1, 0.5, 0
				// and 0.5, the bar ends at 0.5.
				progressImage.fillAmount += progress / venueData.venueGoals.Length;
			}

			// Appending string.Empty turns the int level into text.
			customersStat.text = PlayerData.Instance.LevelForKey("VENUE" + venueData.index + "_CUSTOMERS") + string.Empty;
			earningsStat.text = PlayerData.Instance.LevelForKey("VENUE" + venueData.index + "_EARNINGS") + string.Empty;
			daysStat.text = PlayerData.Instance.LevelForKey("VENUE" + venueData.index + "_DAYS") + string.Empty;

			//Set venue highscore
			highScoreText.text = Constants.FormattedCoins(PlayerData.Instance.GetStatInt("VENUE" + venueData.index + "_STATS_HIGHEST_EARNINGS"));

			upgradeButton.interactable = true;
			SetButtonsInteractable(true);
		}
        else
        {
			comingSoonPanel.SetActive(false);
			infoPanel.SetActive(false);
			unlockPanel.SetActive(true);

            descriptionText.text = LanguageManager.Instance.GetTextValue(venueData.description);

            if (venueData.cost > 0)
            {
				coinPriceContainer.SetActive(true);
                coinPriceText.text = Constants.FormattedCoins(venueData.cost);
            }
            else
            {
                coinPriceContainer.SetActive(false);
            }

            if (venueData.rubyCost > 0)
            {
                rubyPriceContainer.SetActive(true);
                rubyPriceText.text = Constants.FormattedCoins(venueData.rubyCost);
            }
            else
            {
                rubyPriceContainer.SetActive(false);
            }

            if (venueData.sapphireCost > 0)
            {
                sapphirePriceContainer.SetActive(true);
                sapphirePriceText.text = Constants.FormattedCoins(venueData.sapphireCost);
            }
            else
            {
                sapphirePriceContainer.SetActive(false);
            }

            bool dayRequirementMet = IsDayRequirementMet(venueData.index);

			// The condition text shows only while the previous venue has fewer than 30 days
			// recorded.
			dayConditionText.enabled = !dayRequirementMet;
			if (!dayRequirementMet)
			{
                // Name key of the venue one index below this one. The localized text takes the day
                // count and that venue's name as parameters.
                string previousVenueKey = LastVenueKey(venueData.index);
                string previousVenueName = LanguageManager.Instance.GetTextValue(previousVenueKey);
                dayConditionText.GetComponent<LocalizedText>().SetParameters(new string[]{"30", previousVenueName});
			}
			
			//Upgrades can't be purchased until a venue is unlocked
			upgradeButton.interactable = false;

			progressImage.fillAmount = 0;

			if (dayRequirementMet)
			{
				unlockButton.interactable = true;
			}
			else 
			{
				unlockButton.interactable = false;//Owned by Day Requirement
			}

			// Play, high score and leaderboards stay disabled until the venue is bought.
			SetButtonsInteractable(false);
		}
	}

	public void SwitchVenue()
	{
		// Stores the shown venue's index under VENUE_ACTIVE, then starts play through the frame.
		PlayerData.Instance.ChangeLevel("VENUE_ACTIVE", venueData.index);

		venueFrame.DidPressPlay();
	}

	public void DidPressBuyButton()
	{
		// On success the purchase is saved, the purchase and currency events are raised, and the
		// frame closes through DidPressBack.
		if (CanBuyVenue(venueData.index))
		{
            BuyVenue(venueData.index);
			
			PlayerManager.Instance.Save();
            // EventManager to let main know to update frame venue nav status
            EventManager.Instance.TriggerEvent(new VenuePurchaseEvent());
			EventManager.Instance.TriggerEvent(new RefreshCurrencyEvent());

			frame.DidPressBack();
		}
		else 
		{
			// The modal is parented to the frame with its scale reset and its offsets zeroed, so
			// its edges sit on its anchors inside the frame.
			GameObject modal = Instantiate(purchaseModalPrefab);
			modal.transform.SetParent(venueFrame.gameObject.transform);
			modal.transform.localScale = Vector3.one;
			modal.GetComponent<RectTransform>().offsetMin = Vector2.zero;
			modal.GetComponent<RectTransform>().offsetMax = Vector2.zero;

			ShopPurchaseModal shopPurchaseModal = modal.GetComponent<ShopPurchaseModal>();
			shopPurchaseModal.SetFrame(venueFrame);

			// The first short currency, checked as coins, then rubies, then sapphires, sets the
			// modal's content. If only the day requirement fails, no purchase data is set.
			if (PlayerData.Instance.CurrentCoins < venueData.cost){
				shopPurchaseModal.SetPurchaseData(CurrencyType.Coin);
			}
			else if (PlayerData.Instance.CurrentRubies < venueData.rubyCost){
				shopPurchaseModal.SetPurchaseData(CurrencyType.Ruby);
			}
			else if (PlayerData.Instance.CurrentSapphires < venueData.sapphireCost){
				shopPurchaseModal.SetPurchaseData(CurrencyType.Sapphire);
			}
		}
	}
		
	#endregion Public Methods

	#region Getters and Setters

	public VenueData GetShownVenue()
	{
		return venueData;
	}

	#endregion Getters and Setters

	#region Private Methods

	private string LastVenueKey(int index)
	{
		// Venue 0 has no previous venue, so this returns null for it.
		if (index > 0)
		{
            return venueTemplates.GetVenueList()[(index - 1)].key;
		}

		return null;
	}

	public bool IsVenueUnlocked(int index)
	{
		return index < PlayerData.Instance.LevelForKey("VENUES_UNLOCKED");
	}

	public bool IsVenueAvailable(int index)
	{
        return index < 4;
	}

	public bool IsDayRequirementMet(int index)
	{
        // Venue n needs at least 30 days recorded under VENUE{n-1}_DAYS.
        return PlayerData.Instance.LevelForKey("VENUE" + (index - 1) + "_DAYS") >= 30;
	}

	public bool CanBuyVenue(int index)
	{
		// Applies the same day test as IsDayRequirementMet, plus a balance check for each
		// currency. A zero cost passes for any non-negative balance.
		return (PlayerData.Instance.CurrentCoins >= venueData.cost
				&& PlayerData.Instance.CurrentRubies >= venueData.rubyCost
				&& PlayerData.Instance.CurrentSapphires >= venueData.sapphireCost
				&& !(PlayerData.Instance.LevelForKey("VENUE" + (index - 1) + "_DAYS") < 30));
	}

	/// <summary>
	/// Costs come from venueData while the upgrade keys use index, so index should be the shown
	/// venue's index.
	/// </summary>
	public void BuyVenue(int index)
	{
		PlayerData.Instance.SpendCoins(venueData.cost);
		PlayerData.Instance.SpendRubyGems(venueData.rubyCost);
		PlayerData.Instance.SpendSapphireGems(venueData.sapphireCost);
		PlayerData.Instance.IncrementKey("VENUES_UNLOCKED");

		// Redrawing after the count rises moves the panel to the unlocked layout.
		SetVenueShown(venueData.index);
		SetButtonsInteractable(true);

		//Fill in venue upgrade keys
        PlayerData.Instance.SetKeyValue("DURATION_VENUE" + index, 1);
		PlayerData.Instance.SetKeyValue("PATIENCE_VENUE" + index, 1);
		PlayerData.Instance.SetKeyValue("TIP_VENUE" + index, 1);
		PlayerData.Instance.SetKeyValue("ARRIVAL_VENUE" + index, 1);

        // Checks unlocks again now that the unlocked venue count has changed.
        unlockList.CheckUnlocks();
	}

    public void ShowStats(int index)
    {
        venueFrame.DidPressStats(index);
    }

	public void SetButtonsInteractable(bool interactable){
		playButton.interactable = interactable;
		highScoreButton.interactable = interactable;
		leaderboardsButton.interactable = interactable;
	}

	public void DidPressLeaderboards(){
		// Any exception from opening the leaderboard UI shows the unavailable panel and disables
		// the panel's buttons until that panel is closed.
		try {
			Social.ShowLeaderboardUI();
		}
		catch {
			leaderboardsUnavailablePanel.SetActive(true);
            upgradeButton.interactable = false;
            SetButtonsInteractable(false);
		}
	}

    public void DidPressLeaderboardsUnavailableClose()
    {
		// Restores the panel and buttons changed in DidPressLeaderboards.
		leaderboardsUnavailablePanel.SetActive(false);
		upgradeButton.interactable = true;
		SetButtonsInteractable(true);
    }

    public void DidPressSignup()
    {
        Application.OpenURL("http://www.studio.example/");
    }
    public void DidPressRate()
    {
        Application.OpenURL("market://details?id=com.example.potionpunch");

        // Marks the game as rated and records the app version it was rated on.
        PlayerData.Instance.SetKeyValue("GAME_ALREADY_RATED", 1);
        PlayerData.Instance.SetStringValueForKey("LAST_VERSION_RATED", Application.version);
    }

    public void DidPressFeedback()
    {
        string emailing = "feedback@studio.example";
        string subject = MyEscapeURL("Feedback for Potion Punch");
        string body = MyEscapeURL("");
        // Builds a mailto link with an escaped subject and an empty escaped body.
        Application.OpenURL("mailto:" + emailing + "?subject=" + subject + "&body=" + body);
    }

    string MyEscapeURL (string url){
        return WWW.EscapeURL(url).Replace("+", "%20");
    }

    #endregion Private Methods
}
