/*
 * Spawns copies of item under transformParent at positionValue, one every pause seconds, and tints
 * each through its ColorParticle. The public methods differ only in count, delay and color, which
 * default to white.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemSpawner : MonoBehaviour
{
	public GameObject item;
	public Transform transformParent;
	public Transform positionValue;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void Spawn()
	{
		StartCoroutine(SpawnRoutine(1, 0, Color.white));
	}

	public void SpawnContinuous(int count, float delay)
	{
		StartCoroutine(SpawnRoutine(count, delay, Color.white));
	}

	public void SpawnContinuous(int count, float delay, Color color)
	{
		StartCoroutine(SpawnRoutine(count, delay, color));
	}

	Color RandomColor()
	{
		var colors = new Color[]{Color.red, Color.blue, Color.green};
		
		return colors[UnityEngine.Random.RandomRange(0, colors.Length)];
	}

	IEnumerator SpawnRoutine(int count, float pause, Color color)
	{
		// A count of zero or less spawns nothing.
		while (count > 0)
		{
			var obj = Instantiate(item.gameObject);
			obj.transform.SetParent(this.transformParent);
			obj.transform.position = this.positionValue.transform.position;
			// A random horizontal offset of up to 0.01 keeps consecutive spawns from sharing an
			// exact position.
			obj.transform.position += new Vector3(UnityEngine.Random.Range(-.01f, .01f), 0, 0);
			obj.GetComponent<ColorParticle>().SetColor(color);

			count--;
			yield return new WaitForSeconds(pause);
		}
	}
}
