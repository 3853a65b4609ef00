/// <summary>
/// Told which page a ScrollRectSnap has settled on.
/// </summary>
public interface IScrollSnap {
    void ChangeScreen(int screen);
}
