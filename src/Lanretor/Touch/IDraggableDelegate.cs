namespace Lanretor.Touch
{
	/// <summary>
	/// The spawner of a dragged item: told whether the item landed on an area or must be taken back.
	/// </summary>
	public interface IDraggableDelegate
	{
		void DidDrop(Draggable draggable);
		void DidFailDrop(Draggable draggable);
	}
}
