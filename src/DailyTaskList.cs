/*
 * Indexes daily tasks by key and picks a random task key from the tasks that the player's unlocked
 * venue count allows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[CreateAssetMenuAttribute(fileName = "DailyTaskList" , menuName="ScriptableObjects/DailyTaskList")]
public class DailyTaskList : ScriptableObject
{
	[SerializeField]
	private DailyTaskData[] dailyTaskList;
	private Hashtable dailyTaskTable;

	void OnEnable(){
		dailyTaskTable = new Hashtable ();

		foreach (DailyTaskData data in dailyTaskList) {
			dailyTaskTable.Add (data.key , data);
		}
	}

	public DailyTaskData GetDailyTaskForKey(string key){
		// A missing key gives null, because the Hashtable indexer returns null and the cast keeps
		// it.
		return dailyTaskTable [key] as DailyTaskData;
	}

	public string GetRandomDailyTask(int venuesUnlocked){
		List<DailyTaskData> availableTasksForVenueCount = new List<DailyTaskData> ();
		foreach (DailyTaskData data in dailyTaskList) {
			// Example: with 2 venues unlocked, tasks needing 0, 1 or 2 venues qualify, and a task
			// needing 3 does not.
			if (data.venuesNeeded <= venuesUnlocked) {
				availableTasksForVenueCount.Add (data);
			}
		}
		// Each qualifying task has the same chance, and only its key is returned.
		return availableTasksForVenueCount [Random.Range (0 , availableTasksForVenueCount.Count)].key;
	}
	public DailyTaskData[] TaskList{
		get{ return dailyTaskList;}
	}
}
[System.Serializable]
public class DailyTaskData{
	public string key;
	public string description;
	public string dayDataTracked;
	public int quantity;
	public int venuesNeeded;
}
