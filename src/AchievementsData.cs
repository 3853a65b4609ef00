/*
 * Serializable record for one achievement: its identifiers, icon location, reward amount and kind,
 * the stat key and threshold that unlock it, its particle tier and whether it is hidden.
 */
using System;
using Lanretor.AssetLocation;

[Serializable]
public class AchievementsData
{
	public string key;
	public string name;
	public string description;
	public string storeId;
	public string googlePlayId;
	public AssetLocation icon;
	public int reward;
	public AchievementRewardType rewardType;
	public string conditionKey;
	public float amountRequired;
	public AchievementParticleType particleType;
	public bool hidden;
}
