using UnityEngine;
using UnityEngine.UI;
using TalnoRa.UI;

/// <summary>
/// End-of-day results ("EVALFRAME"). GameManager hands it the day's data before it shows: the
/// customers served against the target, goods sold and wasted, earnings, tips, bonus, boost, the
/// total, the emblems with the three daily tasks, and the balance before and after. Next day
/// continues through GameManager.PlayNextDay; Map leaves the day the way PauseFrame's exit does.
/// </summary>
public class EvalFrame : ScalingFrame
{
	[SerializeField]
	private Text customersText;
	[SerializeField]
	private Text goodsSoldText;
	[SerializeField]
	private Text goodsWastedText;
	[SerializeField]
	private Text earningsText;
	[SerializeField]
	private Text tipsText;
	[SerializeField]
	private Text bonusText;
	[SerializeField]
	private Text boostText;
	[SerializeField]
	private Text totalText;
	[SerializeField]
	private Text emblemsText;
	[SerializeField]
	private Text previousBalanceText;
	[SerializeField]
	private Text balanceText;
	[SerializeField]
	private GameObject boostContainer;
	/// <summary>
	/// One marker per daily task (DAILY_TASK_1..3), shown when the task was met.
	/// </summary>
	[SerializeField]
	private GameObject[] taskEmblems;

	private bool didChoose;

	public EvalFrame()
	{
		identifier = "EVALFRAME";
	}

	public void SetData(DataTable dayData)
	{
		if (dayData == null)
		{
			return;
		}

		SetText(customersText, dayData.IntForKey("CUSTOMERS_HAPPY_KEY") + " / " + dayData.IntForKey("TARGET_CUSTOMERS"));
		SetText(goodsSoldText, dayData.IntForKey("GOODS_SOLD").ToString());
		SetText(goodsWastedText, dayData.IntForKey("GOODS_WASTED").ToString());
		SetText(earningsText, Coins(dayData.FloatForKey("EARNINGS_KEY")));
		SetText(tipsText, Coins(dayData.FloatForKey("TIPS_KEY")));
		SetText(bonusText, Coins(dayData.FloatForKey("BONUS_KEY")));
		SetText(boostText, Coins(dayData.FloatForKey("BOOST_KEY")));
		SetText(totalText, Coins(dayData.IntForKey("TOTAL_EARNINGS")));
		SetText(emblemsText, dayData.IntForKey("EMBLEMS_EARNED_KEY").ToString());
		SetText(previousBalanceText, Coins(dayData.FloatForKey("PREV_BALANCE_KEY")));
		SetText(balanceText, Coins(dayData.FloatForKey("BALANCE_KEY")));

		// The boost row only appears on a boosted day.
		if (boostContainer != null)
		{
			boostContainer.SetActive(dayData.FloatForKey("BOOST_KEY") > 0f);
		}

		if (taskEmblems != null)
		{
			for (int i = 0; i < taskEmblems.Length; i++)
			{
				if (taskEmblems[i] != null)
				{
					taskEmblems[i].SetActive(dayData.IntForKey("DAILY_TASK_" + (i + 1)) == 1);
				}
			}
		}
	}

	/// <summary>
	/// Closes the results and starts the next day; one press only.
	/// </summary>
	public void DidPressNextDay()
	{
		if (didChoose)
		{
			return;
		}
		didChoose = true;
		Interactable = false;

		PPFrameManager.Instance.HideCurrent(true);
		Bribedex.Singleton<GameManager>.Instance.PlayNextDay();
	}

	/// <summary>
	/// Back to the map, as PauseFrame.DidPressExit leaves the day.
	/// </summary>
	public void DidPressMap()
	{
		if (didChoose)
		{
			return;
		}
		didChoose = true;
		Interactable = false;

		Bribedex.Singleton<GameManager>.Instance.WillExit();
		PPFrameManager.Instance.HideAll(true);
		PPFrameManager.Instance.NavigateToScene("MapScene");
	}

	private static string Coins(float value)
	{
		return TalnoRa.Constants.Constants.FormattedCoins(value);
	}

	private static void SetText(Text text, string value)
	{
		if (text != null)
		{
			text.text = value;
		}
	}
}
