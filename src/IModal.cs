/// <summary>
/// Receiver of a BasicModal's buttons: Confirm and Close are handed on here.
/// </summary>
public interface IModal
{
	void DidCloseModal(BasicModal modal);
	void DidPressConfirm(BasicModal modal);
}
