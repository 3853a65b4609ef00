/*
 * Shuffles a list in place, Fisher–Yates style: each slot from the end swaps with a random slot at
 * or before it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class PotionPunchExtension {

	public static void Shuffle<T>(this IList<T> list)
	{
		int n = list.Count;
		while (n > 1) {
			n--;
			int k = Random.Range(0, n + 1);
			T value = list[k];
			list[k] = list[n];
			list[n] = value;
		}
	}
}
