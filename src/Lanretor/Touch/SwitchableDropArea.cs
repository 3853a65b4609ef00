using UnityEngine;

namespace Lanretor.Touch
{
	/// <summary>
	/// Like a normal drop area, but instead of dragging objects back to their original place if the drop area is already occupied,
	/// it switches them instead.  For development use.
	/// </summary>
	/// 
	public class SwitchableDropArea : DropArea
	{
	//
	// Attributes
	
		public Draggable currentDraggable;

	// Delegate 

		public override bool AddDraggable(Draggable draggable)
		{
			if (useDelegate && dropDelegate != null && dropDelegate.ShouldAllowDrop(draggable))
			{
				// The occupant is sent to the incoming piece's previous area before the new piece
				// is recorded, which makes the swap.
				if (currentDraggable != null)
				{
					currentDraggable.AttemptDropOnArea(draggable.currentDropArea);
				}

				dropDelegate.DidDrop(draggable);
                          draggable.currentDropArea = this; //for data reference
				
				currentDraggable = draggable;
                
                return true;
			}
            
            return false;
		}

		public override void RemoveDraggable(Draggable draggable)
		{
			if (useDelegate && dropDelegate != null)
			{
				dropDelegate.DidRemove(draggable);
				// Only the slot is cleared; the draggable's currentDropArea is left as it was.
				currentDraggable = null;
			}
		}

		/// <summary>
		/// Empty means no draggable is recorded through AddDraggable.
		/// </summary>
		public bool IsEmpty()
		{
			return currentDraggable == null;
		}
	}
}
