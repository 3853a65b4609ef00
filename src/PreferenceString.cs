/*
 * Wraps a slash-separated list of integers, such as "3/1/2", and parses it into an int array.
 */
using System;
using UnityEngine;

[Serializable()]
public class PreferenceString {

	public string prefString;
	private int[] prefList;

	public PreferenceString(string pref){
		prefString = pref;
	}

	public void Parse(){
		string[] split = prefString.Split('/');
		prefList = new int[split.Length];
		for (int i = 0; i < split.Length; i++)
		{
			// A part that is not an integer, such as "a", makes Int32.Parse throw FormatException.
			prefList[i] = Int32.Parse(split[i]);
		}
	}

	public int[] GetPreferenceList(){
		// Parses again on every call and returns the same field that the next call overwrites.
		Parse();
		return prefList;
	}
}
