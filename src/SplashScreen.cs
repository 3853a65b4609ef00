/*
 * Picks an intro movie by screen aspect ratio and asset size, plays it full screen, then opens the
 * main menu scene.
 */
using System.Collections;
using UnityEngine;
using Bribedex;
using Bribedex.SmoothText;

/// <summary>
/// This shows the movie intro and then transitiones to the main menu scene.
/// </summary>
public class SplashScreen : MonoBehaviour
{

    private IEnumerator Start()
    {
        Application.targetFrameRate = 60;
        yield return null;

        string filename = string.Empty;
        // Widescreen has two files, HD for X1 and SD for any other size. The 4:3 case has three:
        // X2 gives the 4:3 SD file, and any size other than X1 and X2 gives the SSD one.
        if (SystemSettings.AspectRatio == SystemSettings.ScreenAspectRatio.Widescreen)
        {
            if (SystemSettings.AssetSizeSuffix == SystemSettings.AssetSize.X1)
            {
                filename = "lanretor_intro-16-9_HD.mp4";
            }
            else
            {
                filename = "lanretor_intro-16-9_SD.mp4";
            }
        }
        else
        {
            if (SystemSettings.AssetSizeSuffix == SystemSettings.AssetSize.X1)
            {
                filename = "lanretor_intro-4-3_HD.mp4";
            }
            else if (SystemSettings.AssetSizeSuffix == SystemSettings.AssetSize.X2)
            {
                filename = "lanretor_intro-4-3_SD.mp4";
            }
            else
            {
                filename = "lanretor_intro-4-3_SSD.mp4";
            }
        }

        // On handheld platforms Unity pauses while this movie plays, so navigation follows its
        // end.
        Handheld.PlayFullScreenMovie(filename, Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFit);
        yield return null;
        PPFrameManager.Instance.NavigateToScene("MainMenu");
    }
}
