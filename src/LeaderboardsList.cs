/*
 * Returns one serialized leaderboard entry by its position in the array, starting at 0.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "LeaderboardsList" , menuName="ScriptableObjects/LeaderboardsList")]
public class LeaderboardsList : ScriptableObject
{
	[SerializeField]
	private LeaderboardData[] leaderboardsList;

	public LeaderboardData GetLeaderboardForIndex(int index){
		return leaderboardsList[index];
	}

}
