/*
 * Shows a container and spins the indicator about the negative z axis through a coroutine given a
 * rate of 500. Showing again stops the previous spin first, and hiding stops it and deactivates
 * the container.
 */
using UnityEngine;

/// <summary>
/// Loading indicator.
/// </summary>
public class LoadingIndicator : MonoBehaviour {

    [SerializeField]
    private GameObject loadingContainer;

    [SerializeField]
    private RectTransform loadingIndicator;

    private Coroutine routine;

    public void ShowLoading() {
        if(routine != null) {
            StopCoroutine(routine);
        }

        loadingContainer.SetActive(true);
        routine = StartCoroutine(Bribedex.Actions.RotateAroundAxis<RectTransform>(loadingIndicator, new Vector3(0, 0, -1), 500f));
    }

    public void HideLoading() {
        if(routine != null) {
            StopCoroutine(routine);
            routine = null;
        }

        loadingContainer.SetActive(false);
    }
}
