/*
 * Tracks whether a press that started on this object's 2D box collider is still over it, and
 * reports highlight, unhighlight and press to a delegate. Every mouse handler first checks
 * TouchManager's global switch and category filter. OnMouseDown records the screen point and
 * highlights. OnMouseDrag re-tests the collider against the pointer's world position whenever the
 * pointer moves, and OnMouseUp clears the highlight. The shared isOverlapping flag makes OnOverlap
 * send a callback only when the state changes, and OnMouseUpAsButton is the only path to
 * DidPressButton.
 */
using UnityEngine;

/// <summary>
/// An all-around more powerful button that let's you know when the user is using it.
/// </summary>
[RequireComponent(typeof(BoxCollider2D))]
public class GenericButton : MonoBehaviour
{
    //
    // Attributes
    public IGenericButtonDelegate buttonDelegate;
    /// <summary>
    /// Only gates the press callback; highlight and unhighlight still fire when this is false.
    /// </summary>
    public bool isActive = true;

    /// <summary>
    /// Passed to TouchManager.AllowCategoryTouch; while no categories are enabled, any value
    /// passes.
    /// </summary>
    public string category;

    private BoxCollider2D boxCollider;

    //
    // MonoBehaviour
    void Awake()
    {
        // Cached for the hit test in OnMouseDrag; RequireComponent guarantees a BoxCollider2D
        // exists.
        boxCollider = GetComponent<BoxCollider2D>();
    }


    //
    // Events
    protected virtual void OnMouseDown()
    {
        if (Lanretor.Touch.TouchManager.AllowTouches && Lanretor.Touch.TouchManager.AllowCategoryTouch(category))
        {
            currentScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
            OnOverlap(true);
        }
    }
    
    void OnOverlap(bool isOverlapping)
    {
        // Dragging across several frames inside the collider yields one OnHighlightButton, not one
        // per frame.
        if (this.isOverlapping != isOverlapping)
        {
            this.isOverlapping = isOverlapping;
            
            if (this.isOverlapping)
            {
                if (buttonDelegate != null) { buttonDelegate.OnHighlightButton(this); }
            }
            else
            {
                if (buttonDelegate != null) { buttonDelegate.OnUnhighlightButton(this); }
            }
        }
    }
    
    Vector3 currentScreenPoint;
    bool isOverlapping;
    
    protected virtual void OnMouseDrag()
    {
        // The hit test runs only when the pointer has moved since the last recorded point.
        if (Lanretor.Touch.TouchManager.AllowTouches && Lanretor.Touch.TouchManager.AllowCategoryTouch(category) && currentScreenPoint != Input.mousePosition)
        {
            currentScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
            // Converts with z 0, and only x and y are used for the 2D overlap test.
            Vector3 wp = Camera.main.ScreenToWorldPoint(currentScreenPoint);
            OnOverlap(boxCollider.OverlapPoint(new Vector2(wp.x, wp.y))); 
        }
    }
    
    protected virtual void OnMouseUp()
    {
		if (Lanretor.Touch.TouchManager.AllowTouches && Lanretor.Touch.TouchManager.AllowCategoryTouch(category))
        {
            // Resetting to zero makes the next drag's first position count as a move.
            currentScreenPoint = Vector2.zero;
            OnOverlap(false);
        }
    }
    
    protected virtual void OnMouseUpAsButton()
    {
        // The global switch, the category filter and isActive must all pass before the delegate
        // hears of a press.
        if (!Lanretor.Touch.TouchManager.AllowTouches || !Lanretor.Touch.TouchManager.AllowCategoryTouch(category) || !isActive)
        {
            return;
        }

        if (buttonDelegate != null) 
        { 
            buttonDelegate.DidPressButton(this); 
        }
    }
}
