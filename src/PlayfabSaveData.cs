/*
 * One save file read from PlayFab: coin count, save time, and the key-value tables parsed from
 * strings.
 */
using System;
using System.Collections;
using UnityEngine;

public class PlayfabSaveData
{
	public float currentCoins;
	public DateTime timestamp;
	
	public Hashtable values;
	public Hashtable stringValues;
	public Hashtable shopValues;
	public Hashtable statValues;
	public Hashtable achvValues;
	public Hashtable guestValues;
}
