/*
 * Samples guests from a GuestList's weighted picker and tallies the picked keys per rarity, so the
 * weighting can be checked from the editor. The context-menu entries start the Run coroutine for a
 * fixed count. TestRandom records each pick in rarityTable through AddToTable. Print Values
 * reports the count for each rarity and each guest's share of all picks. ClearValues resets the
 * tallies between runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[ExecuteInEditMode]
public class RandomGuestTester : MonoBehaviour
{
	public GuestList list;

	public Hashtable rarityTable;

	void Awake()
	{
		rarityTable = new Hashtable ();
	}

	[ContextMenu("Clear Values")]
	public void ClearValues()
	{
		if (rarityTable != null)
		{
			rarityTable.Clear ();
		}

		rarityTable = new Hashtable ();
	}

	[ContextMenu("Random 1000 Test")]
	public void RandomTest1000()
	{
		StartCoroutine (Run (1000));
	}

	[ContextMenu("Random 100 Test")]
	public void RandomTest100()
	{
		StartCoroutine (Run (100));
	}

	[ContextMenu("Random 10 Test")]
	public void RandomTest10()
	{
		StartCoroutine (Run (10));
	}

	/// <summary>
	/// Progress is logged and a frame is yielded each time the remaining count is a multiple of
	/// 100. Run(1000) therefore reports at 10%, 20% and so on, while Run(10) reports only once, at
	/// 100%.
	/// </summary>
	public IEnumerator Run(uint count = 1)
	{
		uint total = count;

		while (count > 0)
		{
			TestRandom ();
			count--;

			if (count % 100 == 0)
			{
				Debug.Log ("PRINTING: " + (float)(total - count) / (float)total * 100 + "%");
				yield return null;
			}
		}

		Debug.Log ("TESTING: " + total + " COMPLETE");
	}

	public void TestRandom()
	{
		GuestShopData guest = list.RandomWeightedData ();

		AddToTable (rarityTable, guest.guestRarity.ToString(), guest.key);
	}

	private void AddToTable(Hashtable table, string key, string value)
	{
		// A rarity that is not yet in the table gives null from the Hashtable indexer, so its list
		// is created on first use.
		List<string> entry = (List<string>)table [key];
		if (entry == null)
		{
			entry = new List<string> ();
			table [key] = entry;
		}

		entry.Add (value);
	}

	[ContextMenu("Print Values")]
	void PrintDetails()
	{
		if (rarityTable != null)
		{
			int total = 0;

			string output = "RARITY RESULTS\n";
			foreach (string key in rarityTable.Keys)
			{
				List<string> list = (List<string>)rarityTable [key];

				output = output + key + ":" + list.Count + "\n";
				total += list.Count;
			}
			Debug.Log (output);

			string itemOutput = "ITEM RARITY RESULTS\n";
			foreach (var data in list.shopData)
			{
				int matches = 0;

				List<string> rarityList = (List<string>)rarityTable [data.guestRarity.ToString()];
				if (rarityList != null)
				{
					foreach (string value in rarityList)
					{
						if (value == data.key)
						{
							++matches;
						}
					}

					itemOutput = itemOutput + data.guestRarity.ToString () + " > " +
					data.key + ":" + matches + " RATIO: " + (float)matches / (float)total + "\n";
				}
			}
			Debug.Log (itemOutput);
		}
		else
		{
			Debug.Log ("NO RARITY RESULT FOUND");
		}
	}
}
