using UnityEngine;

namespace Lanretor.UI.Touch
{
	/// <summary>
	/// UI-only: hears when a UI Draggable leaves its drop area.
	/// </summary>
	public abstract class DraggableDelegate : MonoBehaviour
	{
		public abstract void DraggableWasRemoved(Draggable draggable);
	}
}
