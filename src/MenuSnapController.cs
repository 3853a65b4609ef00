using UnityEngine;
using EnhancedUI.EnhancedScroller;

/// <summary>
/// Snaps an EnhancedScroller carousel to the nearest cell when a scroll ends. Tutorials switch
/// it off and on through isEnabled; while off, the scroller neither snaps nor is snapped.
/// </summary>
[RequireComponent(typeof(EnhancedScroller))]
public class MenuSnapController : MonoBehaviour {

    public bool isEnabled = true;

    private EnhancedScroller scroller;

    void Awake() {
        scroller = GetComponent<EnhancedScroller>();
    }

    void OnEnable() {
        if (scroller == null) {
            scroller = GetComponent<EnhancedScroller>();
        }
        if (scroller != null) {
            scroller.scrollerScrollingChanged += ScrollingChanged;
        }
    }

    void OnDisable() {
        if (scroller != null) {
            scroller.scrollerScrollingChanged -= ScrollingChanged;
        }
    }

    /// <summary>
    /// A new scroll re-arms snapping (the snap handler turns it off once it has snapped); the end
    /// of a scroll snaps to the cell nearest the scroller's watch point.
    /// </summary>
    private void ScrollingChanged(EnhancedScroller scroller, bool scrolling) {
        if (scrolling) {
            scroller.snapping = isEnabled;
        } else if (isEnabled) {
            scroller.snapping = true;
            scroller.Snap();
        }
    }

    /// <summary>
    /// Snaps now, when enabled.
    /// </summary>
    public void SnapNow() {
        if (isEnabled && scroller != null) {
            scroller.snapping = true;
            scroller.Snap();
        }
    }
}
