/*
 * Stores serialized event entries, each tying a name and a Google Play id to the stat key it
 * tracks, and returns the whole array.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "GoogleEventsList" , menuName="ScriptableObjects/GoogleEventsList")]
public class GoogleEventsList : ScriptableObject
{
	[SerializeField]
	private GoogleEventData[] googleEventsList;

	public GoogleEventData[] GetEventsList(){
		return googleEventsList;
	}

}
[System.Serializable]
public class GoogleEventData{
	public string name;
	public string googlePlayId;
	public string statKeyUsed;

}
