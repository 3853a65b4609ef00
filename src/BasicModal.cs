/*
 * Modal with a title, a description and a button label that forwards confirm and close to an
 * optional IModal delegate. Close tells the delegate and then destroys the modal's GameObject,
 * while Confirm leaves the modal open.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using SmartLocalization.Editor;

public class BasicModal : MonoBehaviour
{
	[SerializeField]
	private Text title;

	[SerializeField]
	private Text description;

	[SerializeField]
	private Text buttonText;

	public GameObject closeButton;

	public GameObject confirmButton;

	public IModal modalDelegate;

	public virtual void ActivateClose(bool enabled)
	{
		closeButton.SetActive(enabled);
	}

	public virtual void SetString(string title, string description, string button)
	{
		this.title.text = title;
		this.description.text = description;
		this.buttonText.text = button;
	}

	/// <summary>
	/// Sets keys on the LocalizedText components that sit beside the Text fields, so each of those
	/// objects needs one.
	/// </summary>
	public virtual void SetLocalizedString(string title, string description, string button)
	{
		this.title.GetComponent<LocalizedText>().localizedKey = title;
		this.description.GetComponent<LocalizedText>().localizedKey = description;
		this.buttonText.GetComponent<LocalizedText>().localizedKey = button;
	}

	public virtual void Confirm()
	{
		if(modalDelegate != null)
		{
			modalDelegate.DidPressConfirm(this);
		}
	}

	public virtual void Close()
	{
		if(modalDelegate != null)
		{
			modalDelegate.DidCloseModal(this);
		}

		Destroy(gameObject);
	}

}
