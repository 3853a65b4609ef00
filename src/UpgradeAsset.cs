/*
 * Holds one asset location per upgrade level; levels index the array from 0.
 */
using UnityEngine;
using Lanretor.AssetLocation;

[System.Serializable]
public class UpgradeAsset
{
    public AssetLocation[] upgradeSequence;

    public AssetLocation GetAssetLocationForLevel(int level)
    {
        return upgradeSequence[level];
    }
}
