/*
 * Pools child objects: Get reactivates and returns the first inactive child, or null when all are
 * active. Return reparents an object here and deactivates it.
 */
using UnityEngine;
using System.Collections.Generic;

public class AssetSpineList : MonoBehaviour
{
    public string key;
    public int index;
    public List<GameObject> item;

    private void Awake()
    {
        // Replaces item with an empty list on Awake.
        item = new List<GameObject>();
    }

    public GameObject Get()
    {
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeInHierarchy)
            {
                GameObject returnObj = child.gameObject;
                returnObj.SetActive(true);
                return returnObj;
            }
        }

        return null;
    }

    public void Return(GameObject obj)
    {
        obj.transform.SetParent(transform);
        obj.SetActive(false);
    }
}
