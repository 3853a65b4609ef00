/*
 * Receives a UI drop and accepts the dragged Draggable, either through its delegate or by making
 * itself the new parent.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Lanretor.UI.Touch
{
	/// <summary>
	/// UI-only
	/// </summary>
	///
	public class DropArea : MonoBehaviour, IDropHandler
	{
	    //
	    // Attributes
	
	    public DropAreaDelegate dropAreaDelegate;
	
	    /// <summary>
	    /// When true, this area never sets parentToReturnTo, so the draggable snaps back unless the
	    /// delegate moves it.
	    /// </summary>
	    public bool useDelegate = true;
	
	    // Events
	    
		public void OnPointerEnter(PointerEventData eventData)
		{
			if (eventData.pointerDrag == null)
			{
				return;
			}
		}
		
		public void OnPointerExit(PointerEventData eventData)
		{
			if (eventData.pointerDrag == null)
			{
				return;	
			}
		}
		
		public void OnDrop(PointerEventData eventData)
		{
			// pointerDrag is the object being dragged, which lets the Draggable be found.
			Draggable draggable = eventData.pointerDrag.GetComponent<Draggable>();
			
			if (draggable != null && draggable.isDraggable)
			{
				if (useDelegate)
				{
					if (dropAreaDelegate != null && dropAreaDelegate.ShouldAllowDrop(draggable))
					{
						dropAreaDelegate.DidDrop(draggable);
					}
				}
				else // no delegate
				{
					// This makes the draggable's OnEndDrag reparent it here.
					draggable.parentToReturnTo = this.transform; 
				}
			}
		} 
	}
}
