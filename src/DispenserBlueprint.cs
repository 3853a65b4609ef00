/*
 * Maps upgrade levels to dispenser art. DetailForLevel takes the 1-based capacity and fill-rate
 * levels from a DispenserLevelList and picks the matching entries from dispensers and taps.
 * DispenserAssets names the body sprites and the full, half and near-empty fill sprites with their
 * tops. TapAssets holds up/down sprite pairs.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;
using Lanretor.AssetLocation;

[System.Serializable]
public class DispenserBlueprint {
    public DispenserAssets[] dispensers;
    public TapAssets[] taps;

    public DispenserBlueprint() {

    }

    /// <summary>
    /// Levels are 1-based: level 1 picks element 0, and a level of 0 or above the array length
    /// throws IndexOutOfRangeException. The returned detail has only its two asset fields set.
    /// </summary>
    public DispenserDetail DetailForLevel(DispenserLevelList list) {
        DispenserDetail returnDetail = new DispenserDetail();

        DispenserAssets dispenser = dispensers[list.capacityLevel - 1];
        returnDetail.dispenserAssets = dispenser;
        returnDetail.tapAssets = taps[list.fillRateLevel - 1];

        return returnDetail;
    }

    [Serializable]
    public class DispenserFillValue {
        public FillLevel fillKey;
        public Sprite sprite;
    }
}

[Serializable]
public class DispenserAssets : BundleLocation {
    public string frontSprite;
    public string backSprite;
    public string fullSprite;
    public string halfSprite;
    public string nearEmptySprite;
    public string fullSpriteTop;
    public string halfSpriteTop;
    public string nearEmptySpriteTop;

    public DispenserAssets() { }
}

[Serializable]
public class TapAssets : BundleLocation {
    public TapAssetPair[] pairs;

    public TapAssets() { }
}


[Serializable]
public class TapAssetPair {
    public string upSprite;
    public string downSprite;

    public TapAssetPair() { }
}
