/*
 * Fills one store tile. SetInAppData sets the name key, quantity, button style, badge and price
 * text, and loads the item's bundle; DidLoadBundle then sets the product image and currency
 * thumbnail. The buy button sends the free coin and gem ids to the offers frame and every other id
 * to inAppSource.
 */
using UnityEngine;
using Lanretor.AssetLoader;
using UnityEngine.UI;
using TalnoRa.Constants;
using SmartLocalization.Editor;
using Bribedex;

public class InAppItem : MonoBehaviour
{
	[SerializeField] LocalizedText itemName;
	[SerializeField] Image itemImage;
	[SerializeField] Image currencyThumbnail;
	[SerializeField] Text coinsCount;
	[SerializeField] GameObject priceParent;
	[SerializeField] GameObject priceContainer;
	[SerializeField] Image buyButton;
	[SerializeField] Text itemPrice;
	[SerializeField] Image badgeImage;
	/// <summary>
	/// Null until SetInAppData runs, which DidLoadBundle and DidPressBuyButton depend on.
	/// </summary>
	InAppData inAppData;

	public IInAppItemSource inAppSource;
	public AssetPlacer placer;

	public void Awake() {
		placer.ReplaceAssets (null);
	}

	private void DidLoadBundle(string bundlename) {
		itemImage.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(inAppData.image.assetName, typeof (Sprite));
		itemImage.SetNativeSize ();
		if (inAppData.type == InAppType.Coins) {
			currencyThumbnail.sprite = AssetLoader.Instance.ObjectForKey<Sprite> ("universal_coin", typeof(Sprite));
			currencyThumbnail.SetNativeSize ();
		} else if (inAppData.type == InAppType.Gems) {
			currencyThumbnail.sprite = AssetLoader.Instance.ObjectForKey<Sprite> ("universal_gems", typeof(Sprite));
			currencyThumbnail.SetNativeSize ();
		}
	}


	public void SetInAppData (InAppData data) {
		inAppData = data;
		// Localization keys for item names live under the InAppItem prefix.
		itemName.localizedKey = "InAppItem." + data.name;
		AssetLoader.Instance.LoadAssetBundle (data.image.assetBundleName, DidLoadBundle);
		coinsCount.text = Constants.FormattedCoins (data.quantity);
		SetType (data.itemType);
		if (data.badgeType == InAppBadgeType.None) {
			badgeImage.gameObject.SetActive (false);
		} else if (data.badgeType == InAppBadgeType.MostPopular) {
			badgeImage.gameObject.SetActive (true);
			badgeImage.sprite = AssetLoader.Instance.ObjectForKey<Sprite>("inapp_badge_most_popular", typeof (Sprite));
		} else if (data.badgeType == InAppBadgeType.BestValue) {
			badgeImage.gameObject.SetActive (true);
			badgeImage.sprite = AssetLoader.Instance.ObjectForKey<Sprite>("inapp_badge_best_value", typeof (Sprite));
		}

		if (data.priceString.Length > 0) {
			itemPrice.text = SmartLocalization.LanguageManager.Instance.GetTextValue ("Common.FREE");
		} else {
			// InAppPanel may later overwrite this text through UpdatePrice with a store-reported
			// price.
			itemPrice.text = "US$" + data.cost;
		}

	}

	private void SetType(InAppItemType type) {
		
		// Regular items get the green button. Any other type gets the square button, hides the
		// price container and moves the image to x = 0.
		if (type == InAppItemType.Regular) {
			itemName.GetComponent<Text> ().color = new Color (1, 0.8117647f, 0.41176471f);
			buyButton.sprite = AssetLoader.Instance.ObjectForKey<Sprite>("baseui_green_button", typeof (Sprite));
		} else {
			itemName.GetComponent<Text> ().color = new Color (1, 1, 1);

			buyButton.sprite = AssetLoader.Instance.ObjectForKey<Sprite> ("baseui_square_button", typeof(Sprite));
			priceContainer.SetActive (false);
			itemImage.rectTransform.localPosition = new Vector3 (0, itemImage.rectTransform.localPosition.y, 0);
		}
	}

	public InAppData GetInAppData() {
		return inAppData;
	}

	public void DidPressBuyButton() {

		// The free ids open the offers frame for that currency instead of starting a purchase.
		if (inAppData.productID == "coins_free") {
			PPFrameManager.Instance.ShowOffers (InAppType.Coins);
		} else if(inAppData.productID == "gems_free") {
			PPFrameManager.Instance.ShowOffers (InAppType.Gems);
		} else {
			inAppSource.BuyItem (inAppData.productID);

		}
	}

	public void UpdatePrice(string price) {
		itemPrice.text = price;
	}


	private void TryFriendsCallback() {
		

	}

	private void TryLikeCallback(bool callback) {

		if (Facebook.Unity.FB.IsLoggedIn) {
		}
	}

	private void DidFBConnect() {
		if (Facebook.Unity.FB.IsLoggedIn) {
			int keyValue = PlayerData.Instance.LevelForKey ("FB_CONNECTED");
			if (keyValue > 0) {
				PlayerData.Instance.EarnCoins (100);
				PlayerData.Instance.SetKeyValue ("FB_CONNECTED", 1);
				Singleton<EventManager>.Instance.TriggerEvent(new RefreshCurrencyEvent ());
			}
		}
	}

	public void DidFBLike() {

	}

	public void DidFBInvite() {
	}
}
