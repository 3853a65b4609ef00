/*
 * Holds the serialized layout for each cup size: where drinks are dropped, which sprites and
 * thumbnails to load, where condiments sit, and how the liquid grows as the cup fills.
 * FillFillerData turns a fill fraction into a sprite scale and position by interpolating between
 * ScaleFillerData keyframes. UniversalCupDetail gives one z-order lookup by add-on key that is
 * shared across sizes.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Serialization;

using Lanretor.AssetLocation;

[System.Serializable]
public class CupDetail {
    public CupSize cupSize;
    public string namePrefix;
    public Vector2 dropAreaOffset;
    public Vector2 dropAreaSize;

    public Vector3 dropPoint;
    public float dropHeight;

    public List<CondimentFillData> condimentFillTables = new List<CondimentFillData>();
    public List<FillFillerData> progressFillTables = new List<FillFillerData>();

    /// <summary>
    /// Read only through OrderForIndex, which indexes it directly, so an index past its end throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    [SerializeField]
    private List<int> addOnSorting;

    public CupDetailAssetData assetsLocation;
    public CupThumbnailAssetData thumbnailData;

    public List<string> condimentKeys;

    public List<GameObject> runeParticles;

    public CupDetail() {}
    public int OrderForIndex(int index) {
        return addOnSorting[index];
    }
}

[System.Serializable]
public class UniversalCupDetail {
    [SerializeField]
    private AddOnZOrder[] addOnZOrders;

    public UniversalCupDetail() {}

    /// <summary>
    /// Linear scan where the first entry with a matching key wins; a key with no entry gets z-order
    /// 0.
    /// </summary>
    public int GetAddOnZOrder(string key) {
        foreach (AddOnZOrder addOn in addOnZOrders) {
            if (key == addOn.key) {
                return addOn.zOrder;
            }
        }
        return 0;
    }
}

[System.Serializable]
public class FillFillerData {
    public List<ScaleFillerData> scaleFillers;
    public float min;
    public float max;

    public FillFillerData(List<ScaleFillerData> scaleFillers, float min, float max) {
        this.scaleFillers = scaleFillers;
        this.min = min;
        this.max = max;
    }

    /// <summary>
    /// Picks bottom as the last keyframe whose ratio is at or below percent and top as the one
    /// after it, assuming ascending ratios. Example with ratios 0, 0.5 and 1 and percent 0.25:
    /// bottom is 0, top is 0.5, and the interpolation factor is 0.5. A percent below the first
    /// ratio returns the first keyframe, one past the last returns the last, and an empty list
    /// returns null.
    /// </summary>
    public ScaleFillerData DataForPercent(float percent) {
        ScaleFillerData bottom = null;
        ScaleFillerData top = null;

        for (int count = 0; count < scaleFillers.Count; count++) {
            ScaleFillerData filler_0 = null;
            ScaleFillerData filler_1 = null;
            filler_0 = scaleFillers[count];
            if (count + 1 < scaleFillers.Count) {
                filler_1 = scaleFillers[count + 1];
            }
            // The first keyframe above percent ends the search, unless it is the very first one,
            // which then clamps the result.
            if (filler_0.ratio > percent) {
                if (count == 0) {
                    bottom = scaleFillers[count];
                    top = null;
                } else {
                    break;
                }
            } else {
                bottom = filler_0;
                top = filler_1;
            }
        }

        if (top == null) {
            return bottom;
        }

        if (bottom == null) {
            return top;
        }

        float ratio = (percent - bottom.ratio) / (top.ratio - bottom.ratio);
        Vector3 lerpScale = Vector3.Lerp(bottom.scale, top.scale, ratio);
        Vector3 lerpPosition = Vector3.Lerp(bottom.position, top.position, ratio);
        // The result carries the requested percent as its ratio, not either keyframe's ratio.
        return new ScaleFillerData(percent, lerpPosition, lerpScale);
    }
}

[System.Serializable]
public class ScaleFillerData {
    public float ratio;
    public Vector3 scale;
    public Vector3 position;

    public ScaleFillerData(float ratio, Vector3 position, Vector3 scale) {
        this.ratio = ratio;
        this.position = position;
        this.scale = scale;
    }
}

[System.Serializable]
public class CondimentFillData {
    public string key;
    public List<Vector3> positions;

    public CondimentFillData(string key, List<Vector3> positions) {
        this.key = key;
        this.positions = positions;
    }
}
