using UnityEngine;

/// <summary>
/// Runtime snapshot of a rune: what a cup order or a dragged rune carries. Built by
/// RuneDetail.RuneData() for orders and RuneDetail.RuneDataIngame() for the spawners.
/// </summary>
public class RuneData {
    private string key;
    private int index;
    private float price;
    private float patience;
    private Sprite sprite;

    public GameObject spriteEffect;
    public AudioClip dropAudio;
    public AudioClip dragAudio;

    public RuneData(string key, int index, float price, float patience, Sprite sprite) {
        this.key = key;
        this.index = index;
        this.price = price;
        this.patience = patience;
        this.sprite = sprite;
    }

    public string Key { get { return key; } }
    public int Index { get { return index; } }
    public float Price { get { return price; } }
    public float Patience { get { return patience; } }
    public Sprite Sprite { get { return sprite; } }
}
