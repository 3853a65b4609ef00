/*
 * Picks device-wide asset and layout settings in Awake and publishes them through static fields,
 * which hold their defaults until this Awake runs. Spine loading is enabled on iPhone or when
 * system memory is above 1800 MB. The asset suffix is taken from the override or from the screen
 * size and passed to the asset loader. The screen is then classified by its aspect ratio.
 */
using System;
using UnityEngine;

public class SystemSettings : MonoBehaviour
{
    public enum ScreenAspectRatio
    {
        Widescreen,
        Rectangle
    }

    public enum AssetSize
    {
        X4,
        X2,
        X1
    }

    public static bool UseSpineForLoading;
    public static string assetSuffix;

    [SerializeField]
    public string overrideSuffix; //Use this to override the Asset size (ie @1x, @2x) when downloading the assets at the console level

    public static SystemSettings.ScreenAspectRatio AspectRatio;
    public static SystemSettings.AssetSize AssetSizeSuffix;

    void Awake()
    {
        UseSpineForLoading = Application.platform == RuntimePlatform.IPhonePlayer || SystemInfo.systemMemorySize > 1800;

        Debug.Log("SYSTEM RAM SIZE: " + SystemInfo.systemMemorySize);

        CalculateAssetSize();
        CalculateAspectRatio();
    }

    private void CalculateAssetSize()
    {
        if (overrideSuffix.Length > 0 && overrideSuffix.Trim() != string.Empty)
        {
            assetSuffix = overrideSuffix;
            // Any non-blank override other than @1x or @2x maps to X4, while assetSuffix keeps the
            // raw string.
            AssetSizeSuffix = overrideSuffix == "@1x" ? AssetSize.X1 : (overrideSuffix == "@2x" ? AssetSize.X2 : AssetSize.X4);
        }
        else
        {
            CalculateAssetSizeFromScreen();
        }
        Lanretor.AssetLoader.AssetLoader.Suffix = assetSuffix;

    }

    private void CalculateAssetSizeFromScreen()
    {
        float longestSide = Mathf.Max(Screen.width, Screen.height);

        // Uses the longer side so that orientation does not matter: 1334x750 gives @4x, 1024x768
        // gives @2x and 800x480 gives @1x.
        if (longestSide >= 1300)
        {
            assetSuffix = "@4x";
            AssetSizeSuffix = AssetSize.X4;
        }
        else if (longestSide >= 920)
        {
            assetSuffix = "@2x";
            AssetSizeSuffix = AssetSize.X2;
        } 
        else
        {
            assetSuffix = "@1x";
            AssetSizeSuffix = AssetSize.X1;
        }

        Lanretor.AssetLoader.AssetLoader.Suffix = assetSuffix;
    }

    void CalculateAspectRatio()
    {
        float longestSide = Mathf.Max(Screen.width, Screen.height);
        float shortestSide = Mathf.Min(Screen.width, Screen.height);
        float ratio = longestSide / shortestSide;

        //Calc whether we are closer to a 4:3 ratio or a 16:9 ratio
        float rectDif = Mathf.Abs(ratio - 1.33333f);
        float ultraWideDif = Mathf.Abs(ratio - 1.7777778f);

        // Chooses the nearer of 4:3 and 16:9. For example, 1024x768 (1.33) is Rectangle and
        // 2436x1125 (about 2.17) is Widescreen, and a tie falls to Rectangle.
        if (ultraWideDif < rectDif)
        {
            AspectRatio = ScreenAspectRatio.Widescreen;
        }
        else
        {
            AspectRatio = ScreenAspectRatio.Rectangle;
        }

    }
}
