using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;
using Lanretor.AssetLoader;

/// <summary>
/// One day of the reward calendar: the day number, the reward's icon and amount, and whether
/// the day is claimed, the next one to earn, or still ahead.
/// </summary>
public class DailyRewardItem : EnhancedScrollerCellView
{
	[SerializeField]
	private Text dayText;
	[SerializeField]
	private Text quantityText;
	[SerializeField]
	private Image rewardImage;
	[SerializeField]
	private GameObject claimedStamp;
	[SerializeField]
	private GameObject currentHighlight;

	/// <summary>
	/// dayNumber starts at 1; finishedDays is the streak, so days up to it are claimed and the
	/// day after it is the current one.
	/// </summary>
	public void SetDailyRewardData(DailyRewardData data, int dayNumber, int finishedDays)
	{
		if (dayText != null)
		{
			dayText.text = dayNumber.ToString();
		}

		// Gems and Bag give the quantity in each of two currencies, so the amount shown is
		// doubled, as on the frame's prize.
		if (quantityText != null)
		{
			if (data.rewardType == DailyRewardType.Gems || data.rewardType == DailyRewardType.Bag)
			{
				quantityText.text = TalnoRa.Constants.Constants.FormattedCoins(data.quantity * 2);
			}
			else
			{
				quantityText.text = TalnoRa.Constants.Constants.FormattedCoins(data.quantity);
			}
		}

		if (rewardImage != null && AssetLoader.Instance != null)
		{
			rewardImage.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(IconKey(data.rewardType), typeof(Sprite));
		}

		if (claimedStamp != null)
		{
			claimedStamp.SetActive(dayNumber <= finishedDays);
		}
		if (currentHighlight != null)
		{
			currentHighlight.SetActive(dayNumber == finishedDays + 1);
		}
	}

	private static string IconKey(DailyRewardType type)
	{
		if (type == DailyRewardType.Ruby)
		{
			return "daily_reward_ruby";
		}
		else if (type == DailyRewardType.Sapphire)
		{
			return "daily_reward_sapphire";
		}
		else if (type == DailyRewardType.Gems)
		{
			return "daily_reward_gems";
		}
		else if (type == DailyRewardType.Bag)
		{
			return "daily_reward_bag";
		}
		return "daily_reward_coin";
	}
}
