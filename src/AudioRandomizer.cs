/*
 * Runs a uniform-pick simulation over the toRandomize strings and logs how often each one was
 * picked. Start creates the two count lists and launches the Randomize coroutine with the
 * inspector values. Each repeat runs trialCount picks into trialCounts and logs standings through
 * UpdateStandings. It then adds those trial counts into repeatCounts, which UpdateRepeats reports.
 * Both lists are indexed in step with toRandomize.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudioRandomizer : MonoBehaviour
{
	public string[] toRandomize;

	public int repeatCount = 1;
	public int repeatReportInterval = 10;

	public int trialCount = 10;
	public int trialReportInterval = 10;

	private List<float> repeatCounts;
	private List<int> trialCounts;

	void Start()
	{
		trialCounts = new List<int> ();
		repeatCounts = new List<float> ();

		StartCoroutine(Randomize(repeatCount, repeatReportInterval, trialCount, trialReportInterval));
	}

	/// <summary>
	/// Yields one frame after each report so that long runs are spread over frames. An interval of
	/// zero or less still reports every step, because the counter drops to zero or below and is
	/// reset to that same value.
	/// </summary>
	IEnumerator Randomize(int repeats, int repeatInterval, int trials, int trialInterval)
	{
		repeatCounts.Clear ();
		foreach (string s in toRandomize)
		{
			repeatCounts.Add (0);
		}

		int repeatReports = repeatInterval;
		for (int k = 0; k < repeats; k++)
		{
			Debug.Log ("\n\nREPEAT " + repeats);

			trialCounts.Clear ();
			foreach (string s in toRandomize)
			{
				trialCounts.Add (0);
			}

			int trialReports = trialInterval;
			for (int i = 0; i < trials; i++)
			{
				// Integer Random.Range excludes its upper bound, so every index of toRandomize is
				// drawn with equal odds.
				int randomIndex = Random.Range (0, toRandomize.Length);
				string randomed = toRandomize [randomIndex];

				trialCounts [randomIndex] += 1;

				trialReports--;
				if (trialReports <= 0)
				{
					trialReports = trialInterval;

					UpdateStandings (i + 1);

					yield return null;
				}
			}
			UpdateStandings (trials);

			for (int i = 0; i < toRandomize.Length; i++)
			{
				repeatCounts [i] += trialCounts [i];
			}

			repeatReports--;
			if (repeatReports <= 0)
			{
				repeatReports = repeatInterval;

				UpdateRepeats (k + 1);

				yield return null;
			}
		}

		UpdateRepeats (repeats);
	}

	void UpdateStandings(int trials)
	{
		Debug.Log ("\nAFTER " + trials + " TRIALS");
		for (int i = 0; i < toRandomize.Length; i++)
		{
			int count = trialCounts [i];
			float ratio = ((float)count / (float)trials) * 100;

			Debug.Log (toRandomize [i] + " : " + count + " = " + ratio + "%");
		}
		Debug.Log ("\n----------------------------");
	}

	void UpdateRepeats(int repeats)
	{
		Debug.Log ("\nAFTER " + repeats + " REPEATS");
		for (int i = 0; i < toRandomize.Length; i++)
		{
			float count = repeatCounts [i];
			float ratio = (count / ((float)repeats * trialCount)) * 100;

			Debug.Log (toRandomize [i] + " : " + count + " = " + ratio + "%");
		}
		Debug.Log ("\n----------------------------");
	}
}
