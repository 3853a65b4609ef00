/*
 * A rating row that also shows a thumbnail, resized to its sprite's native size.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopRatingRow : AnimatedRatingPanel
{
    [SerializeField]
    private Image thumbnail;

    public void SetThumbSprite(Sprite sprite)
    {
        thumbnail.sprite = sprite;
        thumbnail.SetNativeSize();
    }
}
