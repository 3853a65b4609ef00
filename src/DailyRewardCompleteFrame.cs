/*
 * Shows and pays out the day's reward once the daily goal is done. Start uses the streak level to
 * pick a reward entry and sets a count for each currency. It notes each balance before crediting
 * the reward, marks the goal done and saves. It then loads the icon bundle and starts a countdown
 * that ticks each second. ReceiveReward later reads the counts and the noted balances to spawn
 * currency. WatchAdSuccess credits the same counts again, doubles them and runs
 * DoubleRewardsAnimation to count the reward text upward.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using SmartLocalization;
using TalnoRa.Constants;
using TalnoRa.UI;
using Lanretor.AssetLoader;

/**
 * Class: DailyRewardCompleteFrame
 * Purpose: Class for describing and controlling the modal that appears when the final goal for that day has been completed
 *
**/

public class DailyRewardCompleteFrame : ScalingFrame
{
    [SerializeField]
    private Image rewardImage;
    [SerializeField]
    private Text rewardText;
    [SerializeField]
    private Transform rewardOrigin;
    [SerializeField]
    private DailyTaskList dailyTaskList;
    [SerializeField]
    private DailyRewardList dailyRewardList;
    [SerializeField]
    private Text taskDescription;
    [SerializeField]
    private Text timeRemainingText;
    [SerializeField]
    private GameObject watchVideoButton;
    [SerializeField]
    private GameObject getRewardsButton;
    [SerializeField]
    private GameObject noAdsAvailableModal;

    /// <summary>
    /// Set once in Start from the streak index; rewardType then selects the text, icon and
    /// animation branch in Start, LoadPrizeIcon and WatchAdSuccess.
    /// </summary>
    private DailyRewardData rewardData;
    private DailyRewardType rewardType;
    private int rewardDay;


    /// <summary>
    /// Amount of each currency in this reward; zero means that currency is not part of it, and
    /// every grant and spawn is skipped on zero. WatchAdSuccess doubles these after its second
    /// grant.
    /// </summary>
    private int coinCount;
    private int rubyCount;
    private int sapphireCount;


    /// <summary>
    /// Balance of each currency taken just before Start credits it. ReceiveReward hands these to
    /// the spawner as the starting values. They stay 0 for currencies the reward does not include.
    /// </summary>
    private float currentCoinCount;
    private float currentRubyCount;
    private float currentSapphireCount;

    // Use this for initialization
    void Start()
    {
        // The streak value is used directly as an index into the reward list, so it must lie
        // between 0 and the list length minus one or the lookup throws.
        rewardDay = PlayerData.Instance.LevelForKey("DAILY_GOAL_STREAK");
        rewardData = dailyRewardList.GetRewardList()[rewardDay];
        rewardType = rewardData.rewardType;

        // Gems and Bag both set rubies and sapphires to the same quantity and pass it twice to the
        // format string; a quantity of 5 gives 5 rubies and 5 sapphires.
        if(rewardType == DailyRewardType.Coin)
        {
            // Coin amounts go through FormattedCoins; gem amounts are inserted as plain numbers.
            string quantity = string.Format(LanguageManager.Instance.GetTextValue("DailyReward.Earned_Coins"), TalnoRa.Constants.Constants.FormattedCoins(rewardData.quantity));
            rewardText.text = quantity;
            coinCount = rewardData.quantity;
        }
        else if(rewardType == DailyRewardType.Ruby)
        {
            string quantity = string.Format(LanguageManager.Instance.GetTextValue("DailyReward.Earned_Rubies"), rewardData.quantity);
            rewardText.text = quantity;
            rubyCount = rewardData.quantity;
        }
        else if(rewardType == DailyRewardType.Sapphire)
        {
            string quantity = string.Format(LanguageManager.Instance.GetTextValue("DailyReward.Earned_Sapphires"), rewardData.quantity);
            rewardText.text = quantity;
            sapphireCount = rewardData.quantity;
        }
        else if(rewardType == DailyRewardType.Gems)
        {
            string quantity = string.Format(LanguageManager.Instance.GetTextValue("DailyReward.Earned_Gems"), rewardData.quantity, rewardData.quantity);
            rewardText.text = quantity;
            rubyCount = rewardData.quantity;
            sapphireCount = rewardData.quantity;
        }
        else if(rewardType == DailyRewardType.Bag)
        {
            string quantity = string.Format(LanguageManager.Instance.GetTextValue("DailyReward.Earned_Gems"), rewardData.quantity, rewardData.quantity);
            rewardText.text = quantity;
            rubyCount = rewardData.quantity;
            sapphireCount = rewardData.quantity;
        }

        // Award give the rewards
        if(coinCount > 0)
        {      
            // Read before EarnCoins so it holds the pre-award balance; the spawn animation starts
            // counting from there.
            currentCoinCount = PlayerData.Instance.CurrentCoins;
            PlayerData.Instance.EarnCoins(coinCount);
        }

        if(rubyCount > 0)
        {
            currentRubyCount = PlayerData.Instance.CurrentRubies;
            PlayerData.Instance.EarnRubyGems(rubyCount);
        }

        if(sapphireCount > 0)
        {
            currentSapphireCount = PlayerData.Instance.CurrentSapphires;
            PlayerData.Instance.EarnSapphireGems(sapphireCount);
        }

        // The goal counts as done once its reward is granted. Saved right away, so the base prize
        // is kept even if the player leaves before the ad choice.
        PlayerData.Instance.SetKeyValue("DAILY_GOAL_DONE", 1);
        PlayerManager.Instance.Save();

        // Load the prize icon
        AssetLoader.Instance.LoadAssetBundle("ui/dailyui", LoadPrizeIcon);
        // The current goal is looked up by the key stored in DAILY_GOAL_KEY. Its description is a
        // localization key, formatted here with the goal's quantity.
        DailyTaskData dtd = dailyTaskList.GetDailyTaskForKey(PlayerData.Instance.GetStringValueForKey("DAILY_GOAL_KEY"));
        taskDescription.text = string.Format(LanguageManager.Instance.GetTextValue(dtd.description), dtd.quantity);
        
        // Runs until this component's GameObject is disabled or destroyed, because Unity stops
        // coroutines then.
        StartCoroutine(GoalTimerCountdown());

        // Initial button state: the watch-video button is shown and get-rewards is hidden.
        // WatchAdSuccess swaps them.
        noAdsAvailableModal.SetActive(false);
        watchVideoButton.SetActive(true);
        getRewardsButton.SetActive(false);
    }

    /// <summary>
    /// Callback for the bundle load; the bundle name argument is not read. If rewardType matches
    /// none of the branches the sprite is left unchanged, but SetNativeSize still runs.
    /// </summary>
    public void LoadPrizeIcon(string assetBundle)
    {
        if (rewardType == DailyRewardType.Coin)
        {
            rewardImage.sprite = AssetLoader.Instance.ObjectForKey<Sprite>("daily_reward_coin", typeof(Sprite));
        }
        else if (rewardType == DailyRewardType.Ruby)
        {
            rewardImage.sprite = AssetLoader.Instance.ObjectForKey<Sprite>("daily_reward_ruby", typeof(Sprite));
        }
        else if (rewardType == DailyRewardType.Sapphire)
        {
            rewardImage.sprite = AssetLoader.Instance.ObjectForKey<Sprite>("daily_reward_sapphire", typeof(Sprite));
        }
        else if (rewardType == DailyRewardType.Gems)
        {
            rewardImage.sprite = AssetLoader.Instance.ObjectForKey<Sprite>("daily_reward_gems", typeof(Sprite));
        }
        else if (rewardType == DailyRewardType.Bag)
        {
            rewardImage.sprite = AssetLoader.Instance.ObjectForKey<Sprite>("daily_reward_bag", typeof(Sprite));
        }

        rewardImage.SetNativeSize();
    }

    // called via message from spawner reward animation
    public void ReceiveReward()
    {
        // Every currency is emitted from the same point, rewardOrigin.
        Vector3 emitPoint = rewardOrigin.position;
        // Needs an active object tagged CoinLayer that carries a PPCurrencySpawner; FindWithTag
        // returns null otherwise.
        PPCurrencySpawner spawner = GameObject.FindWithTag("CoinLayer").GetComponent<PPCurrencySpawner>();
        if (coinCount > 0)
        {
            // Coins use CoinCountForValue and gems use GemCountForValue to split the amount into
            // pieces. The pieces are spawned starting from the balance noted in Start.
            var countAndVal = PPCurrencySpawner.CoinCountForValue(coinCount);
            spawner.SpawnItem(emitPoint, currentCoinCount, countAndVal, CurrencyType.Coin);
        }
        if (rubyCount > 0)
        {
            var countAndVal = PPCurrencySpawner.GemCountForValue(rubyCount);
            spawner.SpawnItem(emitPoint, currentRubyCount, countAndVal, CurrencyType.Ruby);
        }
        if(sapphireCount > 0)
        {
            var countAndVal = PPCurrencySpawner.GemCountForValue(sapphireCount);
            spawner.SpawnItem(emitPoint, currentSapphireCount, countAndVal, CurrencyType.Sapphire);
        }
    }

    /// <summary>
    /// Reads DAILY_GOAL_START on every tick, so a new start time shows within a second.
    /// DateTime.Parse throws if the stored string cannot be parsed.
    /// </summary>
    public IEnumerator GoalTimerCountdown()
    {
        while(true)
        {
            // Get the timestamp time and figure out how long it is until then
            DateTime goalTimestamp = DateTime.Parse(PlayerData.Instance.GetStringValueForKey("DAILY_GOAL_START"));

            // The deadline is start plus one day. With a start of 10:00 and now 07:30:15 the next
            // day, the result is 2:29:45, shown as "02:29:45". The hours come from TotalHours, so
            // a gap over a day shows as 25 and up, and all parts turn negative after the deadline.
            TimeSpan timeRemaining = goalTimestamp.AddDays(1) - DateTime.Now;
            timeRemainingText.text = string.Format ("{0:D2}:{1:D2}:{2:D2}", (int)timeRemaining.TotalHours, timeRemaining.Minutes, timeRemaining.Seconds);

            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Hides this frame, shows the frame returned by FrameFromTop(1), then removes the blur.
    /// </summary>
    public override void DidPressBack()
    {
        base.DidPressBack();

        PPFrameManager.Instance.HideCurrent(true);
        PPFrameManager.Instance.FrameFromTop(1).Show();
        GameObject blurObject = GameObject.FindGameObjectWithTag("BlurBackground");

        // The blur is hidden only when an object tagged BlurBackground exists and carries a
        // BlurShaderPanel.
        if ((blurObject != null)  && blurObject.GetComponent<BlurShaderPanel>() != null)
        {
            blurObject.GetComponent<BlurShaderPanel>().HideBlur();
        }
    }

    /// <summary>
    /// When an incentivized ad is available, WatchAdSuccess is passed as the callback. Otherwise
    /// the no-ads modal opens, and DidPressModalClose closes it.
    /// </summary>
    public void DidPressWatchAd()
    {           
        if(AdManager.HasIncentivizedAds())
        {
            AdManager.RequestIncentivized(WatchAdSuccess);
        }
        else
        {
            noAdsAvailableModal.SetActive(true);
        }
    }

    public void DidPressModalClose()
    {
        noAdsAvailableModal.SetActive(false);
    }

    /// <summary>
    /// Credits each nonzero count a second time, then doubles the counts. For a 50 coin reward,
    /// Start gave 50, this gives 50 more, and coinCount becomes 100. A later ReceiveReward
    /// therefore spawns the doubled amount.
    /// </summary>
    public void WatchAdSuccess(bool success)
    {
        watchVideoButton.SetActive(false);
        getRewardsButton.SetActive(true);

        // Give the player all of the rewards again if they successfully watch the ad
        if(coinCount > 0)
        {                
            PlayerData.Instance.EarnCoins(coinCount);
        }

        if(rubyCount > 0)
        {
            PlayerData.Instance.EarnRubyGems(rubyCount);
        }

        if(sapphireCount > 0)
        {
            PlayerData.Instance.EarnSapphireGems(sapphireCount);
        }

        coinCount *= 2;
        rubyCount *= 2;
        sapphireCount *= 2;

        // The text counts from quantity to twice quantity over 2 seconds. Gems and Bag pass two
        // suffixes, so the same number is shown for both currencies.
        if(rewardType == DailyRewardType.Coin)
        {               
            StartCoroutine(DoubleRewardsAnimation(rewardData.quantity, rewardData.quantity, 2f, 
                "<color=#B45388FF>You got</color> <color=#FFFF00FF>{0}</color>", " Coins"));
        }
        else if(rewardType == DailyRewardType.Ruby)
        {
			StartCoroutine(DoubleRewardsAnimation(rewardData.quantity, rewardData.quantity, 2f,
                "<color=#B45388FF>You got</color> <color=#FFFF00FF>{0}</color>", " Rubies"));
        }
        else if(rewardType == DailyRewardType.Sapphire)
        {
			StartCoroutine(DoubleRewardsAnimation(rewardData.quantity, rewardData.quantity, 2f,
                "<color=#B45388FF>You got</color> <color=#FFFF00FF>{0}</color>", " Sapphires"));
        }
        else if(rewardType == DailyRewardType.Gems || rewardType == DailyRewardType.Bag)
        {
			StartCoroutine(DoubleRewardsAnimation(rewardData.quantity, rewardData.quantity, 2f,
                "<color=#B45388FF>You got</color> <color=#FFFF00FF>{0}</color>", " Rubies & ", " Sapphires"));
        }

        // Saves again so the second grant is kept.
        PlayerManager.Instance.Save();
    }

    /// <summary>
    /// Interpolates from origValue to origValue + addValue over totalDuration seconds, rewriting
    /// rewardText every frame. With 50, 50 and 2 seconds, the text at t = 1 s has progress 0.5 and
    /// shows 75. A duration of zero or less skips the loop and writes the final value at once.
    /// </summary>
    public IEnumerator DoubleRewardsAnimation(float origValue, float addValue, float totalDuration, string templateText, string currencyText1, string currencyText2 = "")
    {
        float duration = totalDuration;

        if (duration > 0f)
        {
            // The reciprocal is taken once so each frame can multiply instead of divide.
            float durationMult = 1f/duration;
            for (float t = 0.0f; t < duration; t += Time.deltaTime) 
            {
                float progress = Mathf.Clamp(t*durationMult, 0, 1);
                float valueTemp = Mathf.Lerp(origValue, origValue + addValue, progress);

				// An empty second suffix means a single currency. Otherwise the number appears
				// twice, as in "75 Rubies & 75 Sapphires", and the whole string fills the
				// template's {0}.
				if(currencyText2 == string.Empty)
				{
					rewardText.text = string.Format(templateText, ((int)valueTemp) + currencyText1);
				}
				else
				{
					rewardText.text = string.Format(templateText, ((int)valueTemp) + currencyText1 + ((int)valueTemp) + currencyText2);
				}
				yield return null;
            }
        }

		// set the final display val to be accurate
		float finalValue = origValue + addValue;
		// The loop exits before progress reaches 1, so the exact final total is written here after
		// the loop.
		if(currencyText2 == string.Empty)
		{
			rewardText.text = string.Format(templateText, ((int)finalValue) + currencyText1);
		}
		else
		{
			rewardText.text = string.Format(templateText, ((int)finalValue) + currencyText1 + ((int)finalValue) + currencyText2);
		}
    }
}
