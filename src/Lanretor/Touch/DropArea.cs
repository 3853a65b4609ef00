using UnityEngine;
using System.Collections.Generic;

namespace Lanretor.Touch
{
	/// <summary>
	/// A drop area is an object that can have other objects dropped on it (dragdroppables). By default, this is a box collider (2D) which can receive a drag drop, and
	/// sends an event when one has been added or removed.
	/// </summary>
	/// 
        [RequireComponent(typeof(BoxCollider2D))]
	public class DropArea : MonoBehaviour
	{
		//
		// Attributes
		public IDropDelegate dropDelegate;
		/// <summary>
		/// Only draggables whose category is in this list queue this area; an empty list accepts
		/// none.
		/// </summary>
		public List<string> categories;
		
		[SerializeField]
		protected bool useDelegate = true;
                
                public DropAreaHighlight dropState = DropAreaHighlight.Normal;
		
		// Triggers

		void OnTriggerEnter2D(Collider2D other)
		{	
			// Add us to the waitlist of a draggable if its a draggable
			Draggable draggable = other.GetComponent<Draggable>();
			
			if (draggable != null && categories.Contains(draggable.category))
			{
				draggable.AddToWaitList(this);
			}
		}
		
		void OnTriggerExit2D(Collider2D other)
		{	
			// Remove us from the waitlist of a draggable
			Draggable draggable = other.GetComponent<Draggable>();
			
			// Exit skips the category check, so removal is requested for any draggable that
			// leaves.
			if (draggable != null)
			{
				draggable.RemoveFromWaitList(this);
			}		
		}

		//
		// Delegate

		public bool ShouldAllowDrop(Draggable draggable)
		{
			// With useDelegate off or no delegate set, every drop is refused.
			if (useDelegate && dropDelegate != null)
			{
				return dropDelegate.ShouldAllowDrop(draggable);
			}

			return false; //default if no conditions are met
		}

		///<summary>
		/// Add a draggable to the drop zone.
		/// Useful for programmatic drops.
		///</summary>
		public virtual bool AddDraggable(Draggable draggable)
		{
			// The delegate hears of the drop before currentDropArea is set, so during DidDrop the
			// draggable still points at its previous area.
			if (useDelegate && dropDelegate != null && dropDelegate.ShouldAllowDrop(draggable))
			{
				dropDelegate.DidDrop(draggable);
                                draggable.currentDropArea = this; //for data reference
				return true;
			}
			return false;
		}

		public virtual void RemoveDraggable(Draggable draggable)
		{
			// With the delegate off or missing, nothing is cleared and currentDropArea keeps
			// pointing here.
			if (useDelegate && dropDelegate != null)
			{
				dropDelegate.DidRemove(draggable);
                          draggable.currentDropArea = null; //no reference anymore as per function
			}
		}
                
                /// <summary>
                /// Unlike the drop methods, these ignore useDelegate and need dropDelegate to be
                /// set.
                /// </summary>
                public void SelectArea()
                {
                        dropDelegate.OnDropAreaSelect();
                }
                
                public void DeselectArea()
                {
                        dropDelegate.OnDropAreaDeselect();
                }
	}
}
