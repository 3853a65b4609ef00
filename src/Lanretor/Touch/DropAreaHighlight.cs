namespace Lanretor.Touch
{
	/// <summary>
	/// The visual state of a drop area: Selected while it is the area a dragged item would drop on.
	/// </summary>
	public enum DropAreaHighlight
	{
		Normal,
		Selected
	}
}
