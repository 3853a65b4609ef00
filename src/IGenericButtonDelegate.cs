/// <summary>
/// Told by a GenericButton when it is pressed and when the pointer moves onto or off it.
/// </summary>
public interface IGenericButtonDelegate {
    void DidPressButton(GenericButton button);
    void OnHighlightButton(GenericButton button);
    void OnUnhighlightButton(GenericButton button);
}
