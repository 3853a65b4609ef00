/*
 * Holds shop thumbnail data and asset entries in public lists and finds them by key with a linear
 * scan. Each lookup returns the first match in list order, or null if nothing matches.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu (fileName = "ShopThumbnailList", menuName = "ScriptableObjects/ShopThumbnailList")]
public class ShopThumbnailList : JSONScriptableObject {
    
    public List<ShopThumbnailAsset> assets;

    public List<ShopThumbnailData> thumbs;

    public ShopThumbnailData DataForKey(string key) {
        foreach(ShopThumbnailData thumb in thumbs) {
            if(thumb.dataKey == key) {
                return thumb;
            }
        }
        return null;
    }

    public ShopThumbnailAsset AssetForKey(string key) {
        foreach(ShopThumbnailAsset asset in assets) {
            if(asset.assetKey == key) {
                return asset;
            }
        }
        return null;
    }
}
