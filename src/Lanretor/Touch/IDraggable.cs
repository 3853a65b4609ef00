namespace Lanretor.Touch
{
	/// <summary>
	/// The dragged item's own feedback: told when a drag begins and how it ended.
	/// </summary>
	public interface IDraggable
	{
		void DidBeginDrag(Draggable draggable);
		void DidEndDrag(Draggable draggable, bool didDrop);
	}
}
