/*
 * Holds rune details keyed by their key, fills in each detail's "rune_draggable" sprite and price
 * level, and picks random runes. LoadAssets requests every bundle and passes DidLoadBundle as the
 * callback, which updates the details that use the bundle just loaded. Load does the same update
 * for all details at once without making any bundle request. SetAvailableRunes must be called
 * before RandomRune or AreRunesAvailable, because availableRunes starts unset.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Lanretor.AssetLocation;
using Lanretor.AssetLoader;

[CreateAssetMenu (fileName = "RuneAssets", menuName = "ScriptableObjects/RuneAssets")]
public class RuneAssets : ScriptableObject {

    [SerializeField]
    private RuneDetail[] runeDetails;

    private Hashtable runeTable;

    private List<string> availableRunes;

    private void OnEnable() {
        runeTable = new Hashtable();
        foreach(RuneDetail detail in runeDetails) {
            // A duplicate detail key makes Add throw.
            runeTable.Add(detail.key, detail);
        }
    }

    public void LoadAssets() {
        foreach(RuneDetail detail in runeDetails) {
            // Details that share a bundle request it once each. Every callback then updates all
            // the details that use that bundle.
            AssetLoader.Instance.LoadAssetBundle(detail.runeSprites.assetBundleName, DidLoadBundle);
        }
    }

    public List<string> AssetBundles() {
        List<string> list = new List<string>();
        foreach(RuneDetail detail in runeDetails) {
            list.Add(detail.runeSprites.assetBundleName);
        }
        return list;
    }

    public void Load() {
        foreach(RuneDetail detail in runeDetails) {
            string spriteName = detail.runeSprites.AssetNameForKey("rune_draggable");
            Sprite sprite = AssetLoader.Instance.ObjectForKey<Sprite>(spriteName, typeof(Sprite));
            detail.currentSprite = sprite;
            // The price level is read from PlayerData under the detail's quality key each time
            // this runs, so reloading picks up newer levels.
            detail.currentPriceLevel = PlayerData.Instance.LevelForKey(detail.keys.qualityLevelKey);
        }
    }

    public void DidLoadBundle(string bundlename) {
        foreach(RuneDetail detail in runeDetails) {
            if(detail.runeSprites.assetBundleName == bundlename) { 
                string spriteName = detail.runeSprites.AssetNameForKey("rune_draggable");
                Sprite sprite = AssetLoader.Instance.ObjectForKey<Sprite>(spriteName, typeof(Sprite));
                detail.currentSprite = sprite;
                detail.currentPriceLevel = PlayerData.Instance.LevelForKey(detail.keys.qualityLevelKey);
            }
        }
    }

    public RuneData RuneDataForKey(string detailKey) {
        RuneDetail detail = RuneDetailForKey(detailKey);
        if(detail != null) {
            return detail.RuneData();
        }
        return null;
    }

    public RuneDetail RuneDetailForKey(string detailKey) {
        // An unknown key returns null, and RuneDataForKey passes that null on.
        if(runeTable.ContainsKey(detailKey)) {
            return (RuneDetail)runeTable[detailKey];
        }
        return null;
    }

    public RuneDetail RandomRune() {
        if(availableRunes.Count > 0) {
            // Picks a random key from the available list; a key missing from runeTable returns
            // null.
            return RuneDetailForKey(Balance.GetRandomValueFromList(availableRunes));
        }
        return null;
    }

    public void SetAvailableRunes(List<string> available) {
        availableRunes = available;
    }

    public bool AreRunesAvailable() {
        return availableRunes.Count > 0;
    }
}
