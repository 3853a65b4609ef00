using Lanretor.UI;

/// <summary>
/// Observer of the frame lifecycle: FrameManager hands every show, hide and focus change of its
/// frames to its callback.
/// </summary>
public interface IFrameDelegate
{
	void FrameWillShow(Frame frame);
	void FrameDidShow(Frame frame);
	void FrameWillHide(Frame frame);
	void FrameDidHide(Frame frame);
	void FrameDidFocus(Frame frame);
	void FrameDidUnfocus(Frame frame);
}
