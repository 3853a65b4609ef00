using System;

/// <summary>
/// One entry of a RuneSprites map: a sprite role (e.g. "rune_draggable") and its asset name.
/// </summary>
[Serializable]
public class RuneSpriteName {
    public string key;
    public string assetName;
}
