/*
 * Serializable layout data for a shop thumbnail: a key, a mode flag and a list of layers. Each
 * layer names a level key, candidate asset keys, and a transform and tint for ShopThumbnailLoader.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[System.Serializable]
public class ShopThumbnailData
{
    public string dataKey;
    /// <summary>
    /// When true, a layer shows its first asset key once the level reaches levelValue; when false,
    /// the level itself picks the asset key.
    /// </summary>
    public bool useValues;
    public List<ShopThumbPosition> positions;

    public ShopThumbnailData()
    {
        positions = new List<ShopThumbPosition>();
    }

    public void AddPosition(ShopThumbPosition newPosition)
    {
        positions.Add(newPosition);
    }
}

[System.Serializable]
public class ShopThumbPosition
{
    public string levelKey;
    public int value;
    public bool useValues;
    public int levelAdjustment;
    public int levelValue;

    public Vector3 position;
    public Vector3 rotation;
    public int layerNumber;

    public List<string> assetKeys = new List<string>(1);
    /// <summary>
    /// When left at white, the loader uses the asset's own color instead.
    /// </summary>
    public Color colorKey = Color.white;
}
