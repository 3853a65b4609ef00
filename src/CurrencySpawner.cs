/*
 * Holds the data types for currency bursts and the spawner that creates them. In Awake the spawner
 * indexes the inspector's sprite pairs by key. SpawnParticle creates a burst under the spawner,
 * looks up the sprite for the burst's key, and starts the burst at the start position, heading for
 * the end position. Finished bursts remove themselves from roots through completeAction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TalnoRa.Constants;

public class CurrencyValueCount
{
	public int count;
	public float value;
	
	public CurrencyValueCount(int count, float value)
	{
		this.count = count;
		this.value = value;
	}
}

[Serializable]
public class SpritePair
{
	public string key;
	public Sprite sprite;
	
	public SpritePair(string key, Sprite sprite)
	{
		this.key = key;
		this.sprite = sprite;
	}
}

public class CurrencyBurstData
{
	public string key;
	public float amount;
	/// <summary>
	/// Copied from CurrencyValueCount.count; the burst spawns this many particles.
	/// </summary>
	public float count;
	public ICurrencyCallback callback;
	/// <summary>
	/// The constructor does not set this, so it stays 0 unless a caller assigns it.
	/// </summary>
	public float startAmount;
	/// <summary>
	/// Multiplies the delay between particle spawns.
	/// </summary>
	public float spawnScale = 1.0f;
	
	public CurrencyBurstData(string key, CurrencyValueCount cvc)
	{
		this.key = key;
		this.count = cvc.count;
		this.amount = cvc.value;
	}
}

public class CurrencySpawner : MonoBehaviour
{
	public Sprite GetSpriteForKey(string key)
	{
		// An unknown key gives null, which CurrencyBurst then uses as the particle sprite.
		if (pairTable.ContainsKey(key))
		{
			return ((SpritePair)pairTable[key]).sprite;
		}
		return null;
	}

	public void AddSpritePair(SpritePair pair)
	{
		// Hashtable.Add throws on a duplicate key, so each key in pairs must be unique.
		pairTable.Add(pair.key, pair);
	}
	
	[SerializeField]
	GameObject burstPrefab;

	public Coroutine audioRoutine;

	public List<SpritePair> pairs;
	public Hashtable pairTable;
	
	/// <summary>
	/// Bursts still running: CreateBurst adds them and BurstDidFinish removes them.
	/// </summary>
	protected List<CurrencyBurst> roots;
	
	protected virtual void Awake()
	{
		pairTable = new Hashtable();
		foreach(var pair in pairs)
		{
			AddSpritePair(pair);
		}
		roots = new List<CurrencyBurst>();
	}
	
	public void SpawnParticle(Vector3 startPosition, Vector3 endPosition, CurrencyBurstData burstData)
	{
		var burst = CreateBurst(burstData);
		burst.transform.position = startPosition;
		
		var sprite = GetSpriteForKey(burstData.key);

		burst.LoadWithData(sprite, endPosition, burstData);
	}

	protected virtual void BurstDidFinish(CurrencyBurst burst)
	{
		if (roots.Contains(burst))
		{
			roots.Remove(burst);
		}
	}
	
	CurrencyBurst CreateBurst(CurrencyBurstData data)
	{
		var burst = Instantiate(burstPrefab).GetComponent<CurrencyBurst>();
		burst.transform.SetParent(transform);
		burst.transform.localScale = Vector3.one;
		burst.transform.localRotation = Quaternion.identity;
		
		burst.completeAction = BurstDidFinish;
		roots.Add(burst);
		
		return burst;
	}
}
