namespace Lanretor.Touch
{
	/// <summary>
	/// The owner of a 2D DropArea: decides which draggables it takes and hears of drops, removals
	/// and hover highlighting.
	/// </summary>
	public interface IDropDelegate
	{
		bool ShouldAllowDrop(Draggable draggable);
		void DidDrop(Draggable draggable);
		void DidRemove(Draggable draggable);
		void OnDropAreaSelect();
		void OnDropAreaDeselect();
	}
}
