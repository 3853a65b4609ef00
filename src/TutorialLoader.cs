using UnityEngine;

/// <summary>
/// Tutorial loader.
/// </summary>
public class TutorialLoader : MonoBehaviour {

    /// <summary>
    /// This function is called when the object becomes enabled and active.
    /// </summary>
    void OnEnable() {
        // Shop-entry tutorials are started each time loading finishes, for as long as this loader
        // is enabled.
        EventManager.Instance.AddListener<LoadingFinishEnd>(DidFinishLoading);
    }

    /// <summary>
    /// This function is called when the behaviour becomes disabled () or inactive.
    /// </summary>
    void OnDisable() {
        if(EventManager.Instance != null){
            EventManager.Instance.RemoveListener<LoadingFinishEnd>(DidFinishLoading);
        }
    }

    /// <summary>
    /// Dids the finish loading.
    /// </summary>
    /// <param name="loadingEnd">Loading end.</param>
    private void DidFinishLoading(LoadingFinishEnd loadingEnd) {
        // May start a tutorial, or do nothing if none applies for the current venue and day.
        TutorialManager.Instance.LoadEnterShop();
    }
}
