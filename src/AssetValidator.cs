using UnityEngine;
using Lanretor.AssetLoader;

public class AssetValidator : MonoBehaviour
{
    public virtual void OnApplicationPause(bool pauseStatus)
    {
        // Checks only when the app resumes, not when it pauses.
        if (!pauseStatus)
        {
            if (AssetLoader.Instance != null)
            {
                // Skipped entirely if the asset loader instance is null.
                if (!AssetLoader.Instance.AllAssetsValid())
                {
                    // When back, if the bundles are no longer in memory (through whatever means),
                    // Move a person back to the main menu and let initialization take care of reloading the assets

                    PPFrameManager.Instance.HideAll(true);
                    PPFrameManager.Instance.NavigateToScene("MainMenu");
                }
            }
        }
    }
}
