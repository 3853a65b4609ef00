using UnityEngine;
using Lanretor.Touch;

/// <summary>
/// The refill badge of a container (dispenser or add-on maker). It shows on an empty container,
/// which it dims; tapping it asks the container to refill; while the refill runs it shows the
/// refill indicator; when the container is full again it hides and restores the container.
/// </summary>
public class Refiller : MonoBehaviour {

    public IRefillable refillable;

    /// <summary>
    /// Sorting order of the badge, set by the container so the badge draws above it.
    /// </summary>
    public int sortOrder;

    /// <summary>
    /// The badge shown on an empty container.
    /// </summary>
    [SerializeField]
    private GameObject badge;

    /// <summary>
    /// The indicator shown while a refill runs.
    /// </summary>
    [SerializeField]
    private GameObject progress;

    [SerializeField]
    private SpriteRenderer[] renderers;

    private bool isEmpty = false;
    private bool isRefilling = false;

    /// <summary>
    /// Applies the sorting order and starts hidden, as on a stocked container.
    /// </summary>
    public void Initialize() {
        if (renderers != null) {
            foreach (SpriteRenderer sr in renderers) {
                if (sr != null) {
                    sr.sortingOrder = sortOrder;
                }
            }
        }

        isEmpty = false;
        isRefilling = false;
        SetShown(badge, false);
        SetShown(progress, false);
    }

    /// <summary>
    /// The container ran out: the badge shows and the container dims.
    /// </summary>
    public void Empty() {
        isEmpty = true;
        isRefilling = false;
        SetShown(badge, true);
        SetShown(progress, false);

        if (refillable != null) {
            refillable.DidEmpty();
        }
    }

    /// <summary>
    /// A refill has started: the badge gives way to the refill indicator.
    /// </summary>
    public void OnRefill() {
        isEmpty = false;
        isRefilling = true;
        SetShown(badge, false);
        SetShown(progress, true);
    }

    /// <summary>
    /// The container is full again: everything hides and the container is restored.
    /// </summary>
    public void Full() {
        isEmpty = false;
        isRefilling = false;
        SetShown(badge, false);
        SetShown(progress, false);

        if (refillable != null) {
            refillable.DidFull();
        }
    }

    /// <summary>
    /// Only a shown badge reacts, and only while touches are on.
    /// </summary>
    void OnMouseUpAsButton() {
        if (isEmpty && !isRefilling && refillable != null && TouchManager.AllowTouches) {
            refillable.DidPressRefill();
        }
    }

    private static void SetShown(GameObject target, bool shown) {
        if (target != null) {
            target.SetActive(shown);
        }
    }
}
