using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Lanretor.AssetLoader;

public class CustomerSpineItem : MonoBehaviour
{
    public string key;
}

/// <summary>
/// Pool of pre-built customer instances, one AssetSpineList per CustomerSpineItem key.
/// </summary>
public class CustomerSpineRecycler : MonoBehaviour, IFrameLoad {

    [SerializeField] CustomerGenerator generator;
    Hashtable table;
    [SerializeField] Transform recyclerRoot;

    List<CustomerRecyclerData> recyclerData;

    void Awake() {
        table = new Hashtable();
    }

    /// <summary>
    /// Must run after the generator's Awake has filled its preset list; Load then reads the list
    /// cached here.
    /// </summary>
    public List<string> AssetsToLoad() {
        recyclerData = generator.RecyclerData();
        List<string> bundles = new List<string>();
        foreach(CustomerRecyclerData data in recyclerData) {
            bundles.Add(data.preset.prefab.assetBundleName);
        }
        return bundles;
    }

    public void Load() {
        // Recyclable presets are potentially all of the regular presets and special preset
        foreach(CustomerRecyclerData data in recyclerData) {
            // At most ten instances are built per preset, whatever the spawn count.
            int max = Mathf.Min(data.spawnCount, 10);

            for(int i = 0; i<max; ++i) {
                GameObject loaded = AssetLoader.Instance.ObjectForKey<GameObject>(data.preset.prefab.assetName, typeof(GameObject));
                GameObject instance = Instantiate(loaded);
                AddPrefab(instance);
            }
        }
    }

    void AddPrefab(GameObject obj) {
        CustomerSpineItem item = obj.GetComponent<CustomerSpineItem>();
        // Objects without a CustomerSpineItem are never pooled.
        if(item != null) {
            // If there is a collection for the given key, return the object to that collection
            if(table.ContainsKey(item.key)) {
                AssetSpineList list = (AssetSpineList)table[item.key];
                list.Return(obj);
            } else { // Create a collection for the object and hold on to it
                AssetSpineList list = new GameObject(item.key, typeof(AssetSpineList)).GetComponent<AssetSpineList>();
                list.transform.SetParent(recyclerRoot);
                list.key = item.key;
                list.transform.localScale = Vector3.one;

                table.Add(item.key, list);
                list.Return(obj);
            }
        }
    }

    // Need to order the object into or out of the pool as needed at runtime
    public GameObject GetObject(string presetName) {
        if(table.ContainsKey(presetName)) {
            AssetSpineList list = (AssetSpineList)table[presetName];
            return list.Get();
        }
        // Returns null for a preset that was never pooled.
        return null;
    }

    /// <summary>
    /// Objects whose key has no pool are left as they are.
    /// </summary>
    public void ReturnObject(GameObject obj) {
        CustomerSpineItem item = obj.GetComponent<CustomerSpineItem>();
        if(item != null && table.ContainsKey(item.key)) {
            AssetSpineList list = (AssetSpineList)table[item.key];
            list.Return(obj);
        }
    }
}
