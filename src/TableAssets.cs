/*
 * Returns the asset location for the mixing table and the small table at a 1-based level. The
 * level is shifted to a zero-based index before it is passed to UpgradeAsset, so level 1 reads
 * entry 0.
 */
using UnityEngine;
using Lanretor.AssetLocation;

[CreateAssetMenu (fileName = "TableAssets", menuName = "ScriptableObjects/TableAssets")]
public class TableAssets : ScriptableObject {

    [SerializeField]
    private UpgradeAsset mixingTableAsset;

    [SerializeField]
    private UpgradeAsset smallTableAsset;

    public AssetLocation MixingTableAssetForLevel(int level) {
        return mixingTableAsset.GetAssetLocationForLevel(level - 1);
    }

    public AssetLocation SmallTableAssetForLevel(int level) {
        return smallTableAsset.GetAssetLocationForLevel(level - 1);
    }
}
