using System;
using System.Collections.Generic;
using Lanretor.AssetLocation;

/// <summary>
/// The sprites of a rune inside its asset bundle, by role: "rune_draggable", "rune_icon_active"
/// and "rune_icon_inactive".
/// </summary>
[Serializable]
public class RuneSprites : BundleLocation {
    public List<RuneSpriteName> sprites;

    /// <summary>
    /// A role that is not listed is taken as the asset name itself.
    /// </summary>
    public string AssetNameForKey(string key) {
        if (sprites != null) {
            foreach (RuneSpriteName entry in sprites) {
                if (entry != null && entry.key == key) {
                    return entry.assetName;
                }
            }
        }
        return key;
    }
}
