/// <summary>
/// Marks a cell of a snapping carousel.
/// </summary>
public interface IScrollItem {
}
