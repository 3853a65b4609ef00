using System.Collections.Generic;
using UnityEngine;
using Lanretor.AssetLoader;
using Lanretor.AssetLocation;

/// <summary>
/// Dresses the work table for the player's upgrades: the mixing table and the small tables follow
/// TABLE_LEVEL, the wash basin's art and cleaning time follow CLEANING_LEVEL. Both levels are
/// 1-based. As with Counter, AssetsToLoad runs first and chooses the assets that Load then uses.
/// </summary>
public class TableManager : MonoBehaviour, IFrameLoad {
    [SerializeField]
    private TableAssets tableAssets;
    [SerializeField]
    private BasinAssets basinAssets;

    [SerializeField]
    private SpriteRenderer mixingTable;
    [SerializeField]
    private SpriteRenderer[] smallTables;

    [SerializeField]
    private WashBasin washBasin;
    [SerializeField]
    private SpriteRenderer basinFront;
    [SerializeField]
    private SpriteRenderer basinBack;
    [SerializeField]
    private SpriteRenderer basinWater;

    private AssetLocation mixingTableAsset;
    private AssetLocation smallTableAsset;
    private BasinAsset basinAsset;

    public List<string> AssetsToLoad() {
        List<string> keys = new List<string>();

        int tableLevel = TableLevel();
        mixingTableAsset = tableAssets.MixingTableAssetForLevel(tableLevel);
        smallTableAsset = tableAssets.SmallTableAssetForLevel(tableLevel);
        keys.Add(mixingTableAsset.assetBundleName);
        keys.Add(smallTableAsset.assetBundleName);

        basinAsset = basinAssets.BasinAssetForLevel(CleaningLevel());
        keys.Add(basinAsset.assetBundleName);

        return keys;
    }

    public void Load() {
        // Load can come without a preceding AssetsToLoad (e.g. a reload); the assets are chosen
        // then.
        if (mixingTableAsset == null || basinAsset == null) {
            AssetsToLoad();
        }

        SetSprite(mixingTable, mixingTableAsset.assetName);
        if (smallTables != null) {
            foreach (SpriteRenderer sr in smallTables) {
                SetSprite(sr, smallTableAsset.assetName);
            }
        }

        SetSprite(basinFront, basinAsset.frontAsset);
        SetSprite(basinBack, basinAsset.backAsset);
        SetSprite(basinWater, basinAsset.waterAsset);

        if (washBasin != null) {
            washBasin.cleaningTime = Bribedex.Singleton<GameManager>.Instance.GetCleaningTimeForLevel(CleaningLevel());
        }
    }

    private static int TableLevel() {
        return Mathf.Max(1, PlayerData.Instance.LevelForKey("TABLE_LEVEL"));
    }

    private static int CleaningLevel() {
        return Mathf.Max(1, PlayerData.Instance.LevelForKey("CLEANING_LEVEL"));
    }

    private static void SetSprite(SpriteRenderer renderer, string assetName) {
        if (renderer != null && assetName != null && assetName.Length > 0) {
            renderer.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(assetName, typeof(Sprite));
        }
    }
}
