/*
 * ScriptableObject asset holding the achievement definitions; it counts achievements whose stat
 * condition is met but whose stored level is still 0, meaning unclaimed.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AchievementsList", menuName = "ScriptableObjects/AchievementsList")]
public class AchievementsList : ScriptableObject {

	[SerializeField]
	AchievementsData[] achievementsList;

	public AchievementsData[] GetAchievementsList(){
		return achievementsList;
	}

	public int CountUnclaimedAchievements(){
		int count = 0;

		foreach(AchievementsData achvData in achievementsList){
			// With amountRequired 10, a stat of 12 and a level of 0 counts as one; any level above
			// 0 is skipped.
			if(PlayerData.Instance.GetAchievementLevel(achvData.key) == 0 && PlayerData.Instance.GetStatInt(achvData.conditionKey) >= achvData.amountRequired){
				count++;
			}
		}

		return count;
	}

}
