using System;
using Lanretor.AssetLocation;

/// <summary>
/// The sprites of a snack inside its asset bundle: the grill's icon, the raw and the cooked snack,
/// and the thumbnail shown in an order bubble.
/// </summary>
[Serializable]
public class SnackBundle : BundleLocation {
    public string iconSprite;
    public string uncookedSprite;
    public string cookedSprite;
    public string thumbnail;
}
