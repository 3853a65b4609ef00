/*
 * Patience bar that swaps its sprite by level and shows progress as the image's fill amount,
 * loading sprites by name through AssetLoader.
 */
using System.Collections.Generic;
using Lanretor.AssetLoader;
using UnityEngine;
using UnityEngine.UI;

public class PatienceBarFill : PatienceBarBase{

    [SerializeField]
    private List<string> sprites;

    [SerializeField]
    Image image;

    public override void ChangeLevel(int level)
    {
        base.ChangeLevel(level);
        // Levels are 1-based: level 3 shows sprites[2]. An out-of-range level still updates the
        // stored level but keeps the current sprite.
        int index = level - 1;

        if(index >= 0 && index < sprites.Count){
            string sprite = sprites[index];
            image.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(sprite, typeof(Sprite));
        }
    }

    public override void SetProgress(float percentage)
    {
        // Unity clamps fillAmount to 0..1, so 0.4 fills 40% and 1.5 shows a full bar.
        image.fillAmount = percentage;
    }
}
