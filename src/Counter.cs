/*
 * Loads counter art in two steps through IFrameLoad. AssetsToLoad must run first: it picks
 * currentAsset from the player's COUNTER_LEVEL and the jar assets, and returns both bundle names.
 * Load then uses those choices. It gives every field the counter-top sprite and sets the corner
 * and jar sprites by key. If Load ran first, currentAsset and displayJarsAsset would still be
 * null.
 */
using System.Collections.Generic;
using UnityEngine;
using Lanretor.AssetLoader;

public class Counter : MonoBehaviour, IFrameLoad {
    [SerializeField]
    private SpriteRenderer[] fields;
    [SerializeField]
    private SpriteRenderer leftTop;
    [SerializeField]
    private SpriteRenderer rightTop;
    [SerializeField]
    private SpriteRenderer leftBot;
    [SerializeField]
    private SpriteRenderer rightBot;
    [SerializeField]
    private SpriteRenderer displayJars;
    [SerializeField]
    private CounterAssets counterAssets;
    private CounterAsset currentAsset;
    private DisplayJars displayJarsAsset;

    public void Load() {
        foreach (SpriteRenderer sr in fields) {
            // Every counter-top field is drawn at sorting order -80, behind sprites with higher
            // orders.
            sr.sortingOrder = -80;
        }
        LoadCounterAsset();
    }

    private void LoadCounterAsset() {
        Sprite sprite = AssetLoader.Instance.ObjectForKey<Sprite>(currentAsset.counterTop, typeof(Sprite));
        foreach (SpriteRenderer sr in fields) {
            sr.sprite = sprite;
        }

        leftTop.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(currentAsset.leftTop, typeof(Sprite));
        leftBot.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(currentAsset.leftBot, typeof(Sprite));
        rightTop.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(currentAsset.rightTop, typeof(Sprite));
        rightBot.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(currentAsset.rightBot, typeof(Sprite));
        displayJars.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(displayJarsAsset.displayJars, typeof(Sprite));
    }

    public List<string> AssetsToLoad() {
        List<string> keys = new List<string>();
        // Only the counter art depends on the player's level; the jar assets are the same at every
        // level.
        int level = PlayerData.Instance.LevelForKey("COUNTER_LEVEL");
        currentAsset = counterAssets.CounterAssetForLevel(level);
        keys.Add(currentAsset.assetBundleName);
        displayJarsAsset = counterAssets.AssetsForJars();
        keys.Add(displayJarsAsset.assetBundleName);
        return keys;
    }
}
