/*
 * A queue of cups waiting their turn. AddCup appends a cup and RemoveTop drops the front one, and
 * each call lays out the list again.
 */
using System.Collections.Generic;
using UnityEngine;

public class CupWaitList : MonoBehaviour 
{
	public int CupCount { get { return cups.Count; } }
	List<Cup> cups;
	[SerializeField]
	Vector3 scale;
	[SerializeField]
	Vector3 increment;
	void Awake()
	{
		cups = new List<Cup>();
	}

	public void AddCup(Cup cup)
	{
		cups.Add(cup);
		UpdatePositions();
	}

	public void UpdatePositions()
	{
		// The front cup at index 0 is left where it is. The rest are parented here and stepped by
		// increment, so cups[1] sits at the origin and cups[3] at twice increment.
		for(int i = 1; i < cups.Count; i++)
		{
			Cup cup = cups[i];
			cup.transform.SetParent( transform );
			cup.transform.localPosition = increment * (i-1);
			cup.transform.localScale = scale;
		}
	}

	public Cup PeekCup()
	{
		return cups[0];
	}

	public void RemoveTop()
	{
		cups.Remove(cups[0]);
		UpdatePositions();
	}

	public bool IsEmpty()
	{
		return cups.Count == 0;
	}
}
