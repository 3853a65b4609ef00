using System;
using UnityEngine;

/// <summary>
/// Designer data of one rune inside RuneAssets. price and patience are per quality level,
/// restockTime per cooldown level. RuneAssets fills currentSprite and currentPriceLevel once the
/// rune's bundle is loaded, so RuneData() gives the rune as the player currently has it.
/// </summary>
[Serializable]
public class RuneDetail {
    public string key;
    public int index;
    public RuneSprites runeSprites;
    public RuneKeys keys;
    public UpgradeString price;
    public UpgradeString patience;
    public UpgradeString restockTime;
    public GameObject spawnerEffect;
    public GameObject spriteEffect;
    public AudioClip dropAudio;
    public AudioClip dragAudio;

    [NonSerialized]
    public Sprite currentSprite;
    [NonSerialized]
    public int currentPriceLevel;

    public RuneDetail() {}

    /// <summary>
    /// The rune at the player's current quality level, with the loaded draggable sprite.
    /// </summary>
    public RuneData RuneData() {
        return RuneDataIngame(currentSprite, currentPriceLevel);
    }

    /// <summary>
    /// The rune at the given quality level, shown with the given sprite.
    /// </summary>
    public RuneData RuneDataIngame(Sprite draggableSprite, int priceLevel) {
        RuneData data = new RuneData(key, index, ValueForLevel(price, priceLevel), ValueForLevel(patience, priceLevel), draggableSprite);
        data.spriteEffect = spriteEffect;
        data.dropAudio = dropAudio;
        data.dragAudio = dragAudio;
        return data;
    }

    /// <summary>
    /// A missing sequence gives 0; a level past the last entry uses the last entry.
    /// </summary>
    private static float ValueForLevel(UpgradeString values, int level) {
        if (values == null || !values.HasValue()) {
            return 0f;
        }
        return values.GetFloatForLevel(Mathf.Clamp(level, 0, values.Count - 1));
    }
}
