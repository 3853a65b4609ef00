/*
 * Panel that opens a currency purchase modal inside its parent frame. It also forwards "more"
 * requests to the parent's currency screen when the parent is a GuestFrame or a GatchaMailFrame.
 */
using UnityEngine;
using Lanretor.UI;

public class BuyingPanel : MonoBehaviour, ICurrencyPurchase
{
	public GameObject modalPrefab;

	public Frame parentFrame;

	public Vector3 scale = Vector3.one;

	protected void ShowPurchaseModal(CurrencyType type)
	{
		GameObject modalObject = Instantiate(modalPrefab);

		modalObject.transform.SetParent(parentFrame.transform);
		modalObject.transform.localScale = scale;

		RectTransform modalRect = modalObject.transform as RectTransform;

		// Zero offsets make the modal's rect match its anchor rectangle within the parent.
		modalRect.offsetMin = Vector2.zero;
		modalRect.offsetMax = Vector2.zero;

		GuestPurchaseModal modal = modalObject.GetComponent<GuestPurchaseModal>();
		// The modal gets this panel as its purchaser so it can call back through
		// ICurrencyPurchase.
		modal.purchaser = this;
		modal.SetFrame(parentFrame);
		modal.SetPurchaseData(type);
	}

	public void DidPressMore(CurrencyType type)
	{
		// If the parent is neither type, the request is ignored.
		if(parentFrame as GuestFrame)
		{
			(parentFrame as GuestFrame).OpenCurrencyFrame(type);
		}
		else if(parentFrame as GatchaMailFrame)
		{
			(parentFrame as GatchaMailFrame).OpenCurrencyFrame(type);
		}
	}
}
