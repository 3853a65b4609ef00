/*
 * Keeps one live object per localKey: the static table remembers the first to wake, and later ones
 * with that key destroy themselves.
 */
using UnityEngine;
using System.Collections;

public class UniqueObject : MonoBehaviour {

    public string localKey;
    private static Hashtable table = new Hashtable();

	// Use this for initialization
	void Awake () {
        if (table.ContainsKey(localKey))
        {
            Destroy(gameObject);
        }
        else
        {
            table.Add(localKey, gameObject);
        }
    }

}
