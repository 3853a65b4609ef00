/*
 * Names the bundle sprites a cup draws: its front, back and top, a fill sprite with an offset for
 * each level, and the matching fill tops, add-on and rune sprites. The accessors index the
 * serialized lists directly, so out-of-range levels throw. CupThumbnailAssetData adds divider
 * sprites and sizing for the thumbnail view.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Serialization;
using Lanretor.AssetLocation;

[Serializable]
public class CupDetailAssetData : BundleLocation {
    /// <summary>
    /// Counts only fills; fillTops is a separate list and isn't checked to be the same length.
    /// </summary>
    public int FillCount {
        get { return fills.Count;}
    }

    public string frontSprite;
    public string backSprite;
    public string topSprite;

    [SerializeField]
    protected List<FillSpriteData> fills;
    [SerializeField]
    protected List<string> fillTops;

    [SerializeField]
    protected List<string> addOnSprites;

    [SerializeField]
    protected List<string> runeSprites;

    /// <summary>
    /// Returns only the sprite name; use FillSpriteDataForIndex when the fill offset is also
    /// needed.
    /// </summary>
    public string FillForIndex(int level) {
        return fills[level].fillSprite;
    }

    public FillSpriteData FillSpriteDataForIndex(int level) {
        return fills[level];
    }

    public string FillTopForIndex(int level) {
        return fillTops[level];
    }

    public string AddOnKeyForIndex(int index) {
        return addOnSprites[index];
    }

    public string RuneKeyForIndex(int index) {
        return runeSprites[index];
    }
}

[Serializable]
public class CupThumbnailAssetData : CupDetailAssetData {
    [SerializeField]
    protected List<string> divisions;
    public float cupThumbHeight;
    public Vector3 assetScale;

    /// <summary>
    /// Same direct indexing as the base accessors, over the thumbnail-only divisions list.
    /// </summary>
    public string DividerForIndex(int level) {
        return divisions[level];
    }
}

[Serializable]
public class FillSpriteData {
    public string fillSprite;
    public Vector3 fillPosition = Vector3.zero;
}
