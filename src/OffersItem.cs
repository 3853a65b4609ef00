/*
 * Shows one offer tile and acts on its button. SetOffersData stores the offer, sets the localized
 * name and formatted quantity, and asks the asset loader for the image bundle, which DidLoadBundle
 * fills in. The buy button branches on the product ID to a social action, the Facebook frame or an
 * incentivized video, and reports outcomes through the owning panel's modals.
 */
using UnityEngine;
using Lanretor.AssetLoader;
using Facebook.Unity;
using UnityEngine.UI;
using SmartLocalization;
using SmartLocalization.Editor;
using Bribedex;

public class OffersItem : MonoBehaviour
{
	[SerializeField]
	private LocalizedText itemName;
	[SerializeField]
	private Image itemImage;
	[SerializeField]
	private Image currencyThumbnail;
	[SerializeField]
	private Text coinsCount;
	public OffersPanel panel;

	private OffersData offerData;

	public IInAppItemSource inAppSource;
	public AssetPlacer placer;

	/// <summary>
	/// Called by the asset loader with the bundle name; the sprite lookup reads offerData, so
	/// SetOffersData must have stored it first. Types other than Coins and Gems leave the currency
	/// icon unchanged.
	/// </summary>
	private void DidLoadBundle(string bundlename){
		itemImage.sprite = AssetLoader.Instance.ObjectForKey<Sprite> (offerData.image.assetName,typeof(Sprite));
		itemImage.SetNativeSize ();

		if (offerData.type == InAppType.Coins) {
			currencyThumbnail.sprite = AssetLoader.Instance.ObjectForKey<Sprite> ("universal_coin", typeof(Sprite));
			currencyThumbnail.SetNativeSize ();
		} else if (offerData.type == InAppType.Gems) {
			currencyThumbnail.sprite = AssetLoader.Instance.ObjectForKey<Sprite> ("universal_gems", typeof(Sprite));
			currencyThumbnail.SetNativeSize ();
		}
	}

	public void SetOffersData(OffersData data){
		offerData = data;

		itemName.localizedKey = "OffersItem."+data.name;
		AssetLoader.Instance.LoadAssetBundle (data.image.assetBundleName, DidLoadBundle);

		coinsCount.text = TalnoRa.Constants.Constants.FormattedCoins(data.quantity);
	}

	public OffersData GetInAppData(){
		return offerData;
	}

	public void WatchAdSuccess(bool success){
		// Integer division splits the reward evenly into rubies and sapphires, e.g. quantity 51
		// gives 25 of each and drops the odd unit.
		int split = offerData.quantity / 2;
		panel.ShowTwoPaneModal (false,"OffersFrame.Congratulations!","OffersFrame.YouGot","Button.OK!",0,split,split);	
	}


	public void DidPressBuyButton(){
		// Like and follow only start the social action here; the panel's CheckIfLiked or
		// CheckIfFollowed grants the reward later. Product IDs not listed here do nothing.
		if (offerData.productID == "fb_like") {
			if (PlayerData.Instance.LevelForKey ("FB_LIKED") == 0) {			
				Singleton<SocialManager>.Instance.TryLikePage ();
			} else {
				panel.ShowModal (false,"OffersFrame.Already Liked!","OffersFrame.OfferClaimed","Button.OK!",0,0,0);	
			}
		}
		else if	(offerData.productID == "fb_invite"){
			Singleton<SocialManager>.Instance.TryInviteFriends (panel.TryFriendsCallback);
		}
		else if(offerData.productID == "tw_follow"){
			if (PlayerData.Instance.LevelForKey("TW_FOLLOW") == 0) {			
				Singleton<SocialManager> .Instance.TryTwitterFollow ();
			} else {
				panel.ShowModal (false,"OffersFrame.Already Followed!","OffersFrame.OfferClaimed","Button.OK!",0,0,0);	
			}
		}
		else if(offerData.productID == "fb_connect"){
			PPFrameManager.Instance.ShowFacebook ();
		}
		else if(offerData.productID == "play_video_ad"){

			if(AdManager.HasIncentivizedAds()){
				AdManager.RequestIncentivized (WatchAdSuccess);
			} else {
				panel.ShowModal (false, "Sorry", "OffersFrame.NoVideos", "Button.OK!", 0, 0, 0);
			}
		}
	}
}
