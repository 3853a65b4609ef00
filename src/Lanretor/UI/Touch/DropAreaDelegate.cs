using UnityEngine;

namespace Lanretor.UI.Touch
{
	/// <summary>
	/// UI-only: decides whether a UI DropArea takes a Draggable and hears of the drop.
	/// </summary>
	public abstract class DropAreaDelegate : MonoBehaviour
	{
		public abstract bool ShouldAllowDrop(Draggable draggable);
		public abstract void DidDrop(Draggable draggable);
	}
}
