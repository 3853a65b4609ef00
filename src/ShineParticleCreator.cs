/*
 * Spawns one shine particle object at start, as a unit-scale child centred on this object.
 */
using UnityEngine;

public class ShineParticleCreator : MonoBehaviour {

	public GameObject shineParticle;

	void Start () {
		GameObject shiner = Object.Instantiate<GameObject>(shineParticle);
		shiner.transform.SetParent(gameObject.transform);
		shiner.transform.localPosition = Vector3.zero;
		shiner.transform.localScale = Vector3.one;
	}
	
}
