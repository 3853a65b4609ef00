/*
 * Shows a sprite at its native size and sets the layout's minimum height.
 */
using UnityEngine;
using UnityEngine.UI;

public class AddonThumb : MonoBehaviour
{
    public Image image;
    public LayoutElement element;

    public void SetImage(Sprite sprite, float layoutheight)
    {
        image.sprite = sprite;
        image.SetNativeSize();
        element.minHeight = layoutheight;
    }
}
