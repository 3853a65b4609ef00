/*
 * Shows a price either as a currency icon with a formatted amount, or as plain text with the icon
 * hidden. The icon sprite arrives later, once its asset bundle loads.
 */
using UnityEngine;
using UnityEngine.UI;
using Lanretor.AssetLoader;
using Lanretor.AssetLocation;
using TalnoRa.Constants;

public class CurrencyIcon : MonoBehaviour
{
	public CurrencyDisplayList list;
	public Image image;
	public Text priceText;
	CurrencyDisplayData currencyData;
	public Button button;

	public void SetPrice(CurrencyCost cost)	
	{
		image.gameObject.SetActive(true);
		if (image != null)
		{
			currencyData = list.DisplayForType(cost.type);
			if (currencyData != null)
			{
				AssetLoader.Instance.LoadAssetBundle(currencyData.thumbLocation.assetBundleName, DidLoadSprite);
			}
		}
		if (priceText != null)
		{
			priceText.text = Constants.FormattedCoins(cost.cost);
		}
	}

	public void SetText(string text)
	{
		image.gameObject.SetActive(false);
		priceText.text = text;
	}

	void DidLoadSprite(string bundlename)
	{
		// Comparing bundle names ignores callbacks from an earlier SetPrice whose currency has
		// since changed.
		if (image != null && currencyData != null && currencyData.thumbLocation.assetBundleName == bundlename)
		{
			image.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(currencyData.thumbLocation.assetName, typeof(Sprite));
		}
	}
}
