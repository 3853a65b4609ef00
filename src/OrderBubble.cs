/*
 * Animates the order bubble by scaling it between zero and one, and forwards patience values to an
 * optional patience bar. Show, Hide and HideInstantly each stop any running scale coroutine before
 * acting, so only one routine changes the scale at a time. Both routines start from the current x
 * scale, so an interrupted animation carries on from where it stopped.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class OrderBubble : MonoBehaviour {
    [SerializeField]
    private PatienceBarFill patienceBar;
    [SerializeField]
    private RectTransform objectParent;

    private Coroutine routine;

    [SerializeField]
    private Lanretor.AssetLoader.ImageAssetPlacer placer;

    public void Show() {
        // reload sprites
        placer.ReplaceAssets(null);

        // Without this stop, a Show and a Hide could both run and overwrite each other's scale
        // every frame.
        if (routine != null) {
            StopCoroutine(routine);
            routine = null;
        }

        routine = StartCoroutine(ShowRoutine());
    }

    public void HideInstantly() {
        if (routine != null) {
            StopCoroutine(routine);
            routine = null;
        }
        transform.localScale = Vector3.zero;
    }

    public void Hide() {
        if (routine != null) {
            StopCoroutine(routine);
            routine = null;
        }

        routine = StartCoroutine(HideRoutine());
    }

    private IEnumerator ShowRoutine() {
        // At rate 10 a full grow from zero takes about 0.1 seconds; a half-shrunk bubble at 0.5
        // needs only about 0.05.
        float progress = transform.localScale.x;
        float increaseRate = 10f;

        while (progress < 1f) {
            progress += Time.deltaTime * increaseRate;
            progress = Mathf.Min(1f, progress);

            transform.localScale = new Vector3(progress, progress, progress);

            yield return null;
        }

        yield return null;

        // Only x was read at the start, so this sets all three axes to exactly one.
        transform.localScale = Vector3.one;

        // A null routine tells later Show or Hide calls that nothing needs stopping.
        routine = null;
    }

    private IEnumerator HideRoutine() {
        float progress = transform.localScale.x;
        float increaseRate = 10f;

        while (progress > 0f) {
            progress -= Time.deltaTime * increaseRate;
            progress = Mathf.Max(0f, progress);

            transform.localScale = new Vector3(progress, progress, progress);

            yield return null;
        }

        yield return null;

        transform.localScale = Vector3.zero;

        routine = null;
    }

    /// <summary>
    /// Sets the visible.
    /// </summary>
    /// <param name="isVisible">If set to <c>true</c> visible.</param>
    public void SetVisible(bool isVisible) {
    }

    /// <summary>
    /// Sets the patience of this object.
    /// </summary>
    public void SetPatience(float patience) {
        // A bubble with no patience bar assigned ignores patience updates.
        if (patienceBar != null) {
            patienceBar.SetProgress(patience);
        }
    }

    public void SetPatienceLevel(int level) {
        if (patienceBar != null) {
            patienceBar.ChangeLevel(level);
        }
    }

    /// <summary>
    /// Adds a gameobject under the bubble's object parent.
    /// </summary>
    /// <param name="obj">Object.</param>
    /// <param name="key">Key.</param>
    public void AddObjectForKey(GameObject obj, OrderData key) {
        obj.transform.SetParent(objectParent);
        // SetParent keeps the world scale by changing the local scale, so this resets it to the
        // parent's own scale.
        obj.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Clean this instance.
    /// </summary>
    public void Clean() {
    }
}
