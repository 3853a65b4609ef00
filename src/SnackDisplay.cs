/*
 * Shows an ordered snack's thumbnail in a UI image at the sprite's native size, taken from the
 * bundle data of the order's snack detail.
 */
using UnityEngine;
using UnityEngine.UI;
using Lanretor.AssetLoader;

public class SnackDisplay : MonoBehaviour
{
	[SerializeField]
	private Image spriteDisplay;

	private SnackOrderData orderData;

	public void SetSnackOrderData(SnackOrderData orderData) {
		this.orderData = orderData;

		Sprite sprite = AssetLoader.Instance.ObjectForKey<Sprite>(orderData.Detail.bundle.thumbnail, typeof(Sprite));
		spriteDisplay.sprite = sprite;
		spriteDisplay.SetNativeSize();
	}
}
