/*
 * Fills two labels on start: the session time as minutes and seconds, so 3725 seconds shows 62:05,
 * and the longest-minutes stat.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowCurrentTime : MonoBehaviour {
	public Text currentTimeText;
	public Text longestMinutesText;

	void Start () {

		float t = SessionData.Instance.FloatForKey ("STATS_CURRENT_TIME");
		System.TimeSpan span = System.TimeSpan.FromSeconds (t);

		currentTimeText.text = string.Format ("{0:D2}:{1:D2}", (int) span.TotalMinutes, span.Seconds);

		longestMinutesText.text = "Longest Minutes: " + PlayerData.Instance.GetStatInt ("STATS_LONGEST_MINUTES");
	}

	void Update () {
	}
}
