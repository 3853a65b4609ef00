/*
 * Shows the daily reward track and the progress on the current goal. Start shows a spinner, reads
 * the streak, registers as the scroller's delegate and loads the icon bundle. It also writes the
 * goal text in one of three styles by progress and starts a one-second countdown. DidShow hides
 * the spinner, reloads the scroller and scrolls toward the current day. The scroller then calls
 * GetNumberOfCells, GetCellViewSize and GetCellView, which read dailyRewardList directly.
 * finishedDays is shared by the icon, the scrolling and each cell.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System;
using SmartLocalization;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;
using Bribedex;
using Lanretor;
using Lanretor.AssetLoader;
using TalnoRa.UI;

public class DailyRewardFrame : ScalingFrame, IEnhancedScrollerDelegate
{
    [SerializeField]
    private RectTransform loadingIndicator;
    [SerializeField]
    private GameObject rewardItemPrefab;
    [SerializeField]
    private DailyTaskList dailyTaskList;
    [SerializeField]
    private DailyRewardList dailyRewardList;
    [SerializeField]
    private Text taskDescription;
    [SerializeField]
    private Text timeRemainingText;
    [SerializeField]
    private Image prizeImage;
    [SerializeField]
    private Text prizeText;
    [SerializeField]
    private Image completedStamp;

    /// <summary>
    /// Handle to the spin coroutine, so StartIndicator and StopIndicator can stop it.
    /// </summary>
    private Coroutine loadingRoutine;
    private SmallList<DailyRewardData> rewardDataList;

    public EnhancedScroller scroller;

    /// <summary>
    /// Streak count; used as the index of the current reward and passed to each cell.
    /// </summary>
    private int finishedDays;
    // Use this for initialization
    void Start()
    {
        // The scroller stays hidden behind the spinner until DidShow calls StopIndicator.
        StartIndicator();
        
        finishedDays = PlayerData.Instance.LevelForKey("DAILY_GOAL_STREAK");
        
        // The delegate must be set before the scroller's ReloadData in DidShow asks for cells.
        scroller.Delegate = this;
        rewardDataList = new SmallList<DailyRewardData>();

        // Load the prize icon
        AssetLoader.Instance.LoadAssetBundle("ui/dailyui", LoadPrizeIcon);

        Debug.Log("-=-=-=-=-=-=-=-=-=-=-=-=-=-");
        // Logs the localized description of every task between two divider lines.
        foreach(DailyTaskData task in dailyTaskList.TaskList)
        {
            Debug.Log(LanguageManager.Instance.GetTextValue(task.description));
        }
        Debug.Log("-=-=-=-=-=-=-=-=-=-=-=-=-=-");

        DailyTaskData dtd = dailyTaskList.GetDailyTaskForKey(PlayerData.Instance.GetStringValueForKey("DAILY_GOAL_KEY"));
        string description = LanguageManager.Instance.GetTextValue(dtd.description);

        // Three styles. Zero progress shows only the target in white. Partial progress shows "p /
        // q" with p in green; for example 3 of 10 gives "3 / 10". Progress at or above the target
        // tints the whole text and shows the completed stamp.
        if(PlayerData.Instance.LevelForKey("DAILY_GOAL_PROGRESS") == 0)
        {
            taskDescription.text = string.Format(description, "<color=#FFFFFF>" + dtd.quantity + "</color>");
            completedStamp.gameObject.SetActive(false);
        }
        else if(PlayerData.Instance.LevelForKey("DAILY_GOAL_PROGRESS") < dtd.quantity)
        {
            taskDescription.text = string.Format(description, "<color=#00FF1E>" + PlayerData.Instance.LevelForKey("DAILY_GOAL_PROGRESS") + "</color>"
                + "<color=#FFFFFF> / " + dtd.quantity + "</color>");
            completedStamp.gameObject.SetActive(false);
        }
        else
        {
            taskDescription.text = "<color=#5C2B46>" + string.Format(description, dtd.quantity) + "</color>";
            completedStamp.gameObject.SetActive(true);
        }

        StartCoroutine(GoalTimerCountdown());
    }

    public void LoadPrizeIcon(string assetBundle)
    {
        // Same indexing rule as the streak: finishedDays must be a valid index into the reward
        // list.
        DailyRewardData rewardData = dailyRewardList.GetRewardList()[finishedDays];
        DailyRewardType type = rewardData.rewardType;

        if(type == DailyRewardType.Coin)
        {
            prizeImage.sprite = AssetLoader.Instance.ObjectForKey<Sprite>("daily_reward_coin", typeof(Sprite));
        }
        else if(type == DailyRewardType.Ruby)
        {
            prizeImage.sprite = AssetLoader.Instance.ObjectForKey<Sprite>("daily_reward_ruby", typeof(Sprite));
        }
        else if(type == DailyRewardType.Sapphire)
        {
            prizeImage.sprite = AssetLoader.Instance.ObjectForKey<Sprite>("daily_reward_sapphire", typeof(Sprite));
        }
        else if(type == DailyRewardType.Gems)
        {
            prizeImage.sprite = AssetLoader.Instance.ObjectForKey<Sprite>("daily_reward_gems", typeof(Sprite));
        }
        else if(type == DailyRewardType.Bag)
        {
            prizeImage.sprite = AssetLoader.Instance.ObjectForKey<Sprite>("daily_reward_bag", typeof(Sprite));
        }

        prizeImage.SetNativeSize();
        
        // Gems and Bag give both currencies, so the label shows twice the quantity; a quantity of
        // 5 shows "10".
        if(type == DailyRewardType.Gems || type == DailyRewardType.Bag)
        {
            prizeText.text = TalnoRa.Constants.Constants.FormattedCoins(rewardData.quantity * 2);
        }
        else
        {
            prizeText.text = TalnoRa.Constants.Constants.FormattedCoins(rewardData.quantity);
        }
    }

    protected override void DidShow()
    {
        base.DidShow();

        StopIndicator();

        foreach(DailyRewardData rewardData in dailyRewardList.GetRewardList())
        {
            rewardDataList.Add(rewardData);
        }

        // Rebuilds the cells through the delegate methods below.
        scroller.ReloadData(0f);

        // If we haven't seen the final goal, scroll to it
        // Otherwise, we scroll to the lowest divisible value of 5
        if(PlayerData.Instance.LevelForKey("FINAL_GOAL_SHOWN") == 0)
        {
            // On the first show the view jumps to index 29, then ScrollToCurrentDay tweens back to
            // the current block and sets the flag.
            scroller.JumpToDataIndex(29, 1f, 1f);
            StartCoroutine(ScrollToCurrentDay(true));
        }
        else
        {
            StartCoroutine(ScrollToCurrentDay(false));
        }

        scroller.GetComponent<ScrollRect>().horizontal = false;

    }

    private IEnumerator ScrollToCurrentDay(bool animated)
    {
        // Rounds the streak down to a multiple of 5; 13 becomes 10 and 27 becomes 25.
        int baseDay = (finishedDays /5) * 5;

        if(animated)
        {
            // After a one-second pause, a 3-second easeOutSine tween runs. The flag is set as soon
            // as the tween starts, not when it ends.
            yield return new WaitForSeconds(1f);
            scroller.JumpToDataIndex(baseDay, 0, 0, false,
                EnhancedScroller.TweenType.easeOutSine, 3f);
                            
            PlayerData.Instance.SetKeyValue("FINAL_GOAL_SHOWN", 1);
        }
        else
        {
            // From 25 upward, the view jumps to baseDay + 4 with offsets 1 and 1 instead; a streak
            // of 27 gives 25 + 4 = 29.
            if (baseDay < 25)
            {
                scroller.JumpToDataIndex(baseDay);
            }
            else
            {
                scroller.JumpToDataIndex(baseDay +4, 1f, 1f);
            }
        }
	}

	/// <summary>
	/// Same back handling as the completion frame: hide this frame, show FrameFromTop(1) and remove
	/// the blur if the tagged panel is present.
	/// </summary>
	public override void DidPressBack()
	{
		base.DidPressBack();

		PPFrameManager.Instance.HideCurrent(true);
		PPFrameManager.Instance.FrameFromTop(1).Show();
		GameObject blurObject = GameObject.FindGameObjectWithTag("BlurBackground");

		if ((blurObject != null)  && blurObject.GetComponent<BlurShaderPanel>() != null)
		{
			blurObject.GetComponent<BlurShaderPanel>().HideBlur();
		}
	}

    /// <summary>
    /// Stops any running spin first, so only one rotation coroutine runs at a time. The scroller is
    /// hidden while the spinner shows.
    /// </summary>
    protected void StartIndicator()
    {
        if (loadingRoutine != null)
        {
            StopCoroutine(loadingRoutine);
        }

        loadingIndicator.gameObject.SetActive(true);
        loadingRoutine = StartCoroutine(Actions.RotateAroundAxis(this.loadingIndicator, new Vector3(0f, 0f, -1f), 500f, 9999999f, null));
        scroller.gameObject.SetActive(false);
    }

    /// <summary>
    /// The handle is cleared so a later call does not stop a coroutine that has already ended.
    /// </summary>
    protected void StopIndicator()
    {
        if (loadingRoutine != null)
        {
            StopCoroutine(loadingRoutine);
            loadingRoutine = null;
        }
        
        loadingIndicator.gameObject.SetActive(false);
        scroller.gameObject.SetActive(true);
    }

    /// <summary>
    /// Deadline is DAILY_GOAL_START plus one day, shown as hours:minutes:seconds and recomputed
    /// every second.
    /// </summary>
    public IEnumerator GoalTimerCountdown()
    {
        while(true)
        {
            // Get the timestamp time and figure out how long it is until then
            DateTime goalTimestamp = DateTime.Parse(PlayerData.Instance.GetStringValueForKey("DAILY_GOAL_START"));

            TimeSpan timeRemaining = goalTimestamp.AddDays(1) - DateTime.Now;
            timeRemainingText.text = string.Format ("{0:D2}:{1:D2}:{2:D2}", (int)timeRemaining.TotalHours, timeRemaining.Minutes, timeRemaining.Seconds);
            yield return new WaitForSeconds(1);
        }        
    }

    /// <summary>
    /// The cell count is the reward list length.
    /// </summary>
    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return dailyRewardList.GetRewardList().Length;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        // Gems and Bag cells are 160 tall; all others are 115.
        if(dailyRewardList.GetRewardList()[dataIndex].rewardType == DailyRewardType.Gems
            || dailyRewardList.GetRewardList()[dataIndex].rewardType == DailyRewardType.Bag)

        {
            return 160f;   
        }

        return 115f;
    }
    
    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        // Reuses or creates a view from the prefab's cell view. The `as` cast yields null if the
        // view is not a DailyRewardItem. Each cell gets a 1-based day number and the streak count.
        DailyRewardItem dailyRewardCell = scroller.GetCellView(rewardItemPrefab.GetComponent<EnhancedScrollerCellView>()) as DailyRewardItem;
        dailyRewardCell.SetDailyRewardData(dailyRewardList.GetRewardList()[dataIndex], dataIndex +1, finishedDays);
        return dailyRewardCell;
    }
}
