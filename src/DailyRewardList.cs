using UnityEngine;

/// <summary>
/// Reward entries in the order they are stored.
/// </summary>
[CreateAssetMenuAttribute(fileName = "DailyRewardList" , menuName="ScriptableObjects/DailyRewardList")]
public class DailyRewardList : ScriptableObject
{
	[SerializeField]
	private DailyRewardData[] dailyRewardList;

	/// <summary>
	/// Returns the serialized array itself, so changes made by callers persist in the asset while
	/// it stays loaded.
	/// </summary>
	public DailyRewardData[] GetRewardList(){
		return dailyRewardList;
	}

}
[System.Serializable]
public class DailyRewardData{
	public DailyRewardType rewardType; // type of reward it is ie coin, gem etc.
	public int quantity;	// how much they get

}
