/*
 * Describes one thumbnail sprite: a lookup key, the asset name and bundle it loads from, and a
 * default tint. The == operator compares key, name and bundle only, ignoring color.
 */
using UnityEngine;
using System;


[System.Serializable]
public class ShopThumbnailAsset
{
    public string assetKey;
    public string assetName;
    public string assetBundleName;
    public Color color = new Color();

    public ShopThumbnailAsset(string assetKey, string assetName, string assetBundleName, Color color)
    {
        this.assetKey = assetKey;
        this.assetName = assetName;
        this.assetBundleName = assetBundleName;
        this.color = color;
    }

    public static bool operator ==(ShopThumbnailAsset a, ShopThumbnailAsset b)
    {
        // Covers two nulls and the same instance. The object casts below make the null tests
        // compare references instead of calling this operator again.
        if (object.ReferenceEquals(a, b))
            return true;
        if ((object) a == null || (object) b == null)
            return false;
        return a.assetKey == b.assetKey && a.assetName == b.assetName && a.assetBundleName == b.assetBundleName;
    }

    public static bool operator !=(ShopThumbnailAsset a, ShopThumbnailAsset b)
    {
        return !(a == b);
    }
}
