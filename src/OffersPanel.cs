/*
 * Builds a grid of offer tiles for one currency type and shows reward modals that credit the
 * player. SetType sizes the grid cells and calls LoadItems, which replaces the current tiles with
 * template offers whose type matches and whose social or ad state still allows them. Tiles call
 * ShowModal or ShowTwoPaneModal, which credit currency and save before the player confirms;
 * DidPressConfirm then spawns the currency animation. On resume the panel checks the Twitter
 * follow and Facebook like.
 */
using System.Collections.Generic;
using UnityEngine;
using Lanretor.AssetLoader;
using UnityEngine.UI;
using SmartLocalization.Editor;
using Facebook.Unity;
using Bribedex;

public class OffersPanel : MonoBehaviour, IModal
{
	[SerializeField]
	private OffersFrame inAppFrame;
	[SerializeField]
	private Transform targetParent;
	[SerializeField]
	private GameObject inAppItemPrefab;
	[SerializeField]
	private GridLayoutGroup layoutGroup;
	[SerializeField]
	private LocalizedText title;
	[SerializeField]
	private InAppList inAppTemplates;
	private List<OffersItem> offerItems;
	[SerializeField]
	private GameObject purchaseModalPrefab;
 	[SerializeField]
	private Button backButton;

	/// <summary>
	/// Currency type that LoadItems filters by; set through SetType.
	/// </summary>
	private InAppType type;

	/// <summary>
	/// The open reward modal, if any; each show call closes it first, so at most one is held.
	/// </summary>
	private EarningModal modal;

	void Awake(){
		offerItems = new List<OffersItem> ();
	}

	public void UpdateText(InAppType type){
		if (type == InAppType.Coins) {
			title.localizedKey = "InAppFrame.Get more coins!";
		} else if (type == InAppType.Gems) {
			title.localizedKey = "InAppFrame.Get more gems!";
		}
	}

	public void SetType(InAppType type){
		this.type = type;
		// The current size is copied so the cell height is kept; only the width is recomputed.
		Vector2 size = layoutGroup.cellSize;
		// Sizes cells so three columns and the two gaps between them fit the grid width.
		size.x = ((RectTransform)this.layoutGroup.transform).rect.width/3f - layoutGroup.spacing.x*2f/3f;
		// For example, a 300-unit-wide grid with x spacing 15 gives 100 − 10 = 90 per cell, and 3
		// × 90 + 2 × 15 fills 300 exactly.
		layoutGroup.cellSize = size;
		LoadItems ();
	}

	public void LoadItems(){
		OffersData[] items = inAppTemplates.GetOffers ();

		if (offerItems.Count > 0) {
			foreach (OffersItem item in offerItems) {
				Destroy(item.gameObject);
			}
			offerItems.Clear ();
		}

		foreach (OffersData data in items) {
			if (data.type == type) {

				bool canDisplay = true;

				// Offers hide once done: Facebook connect while logged in, like and follow once
				// their flag is nonzero, and the video offer when no incentivized views remain.
				// Other products always show.
				if (data.productID == "fb_connect") {
					canDisplay = !FB.IsLoggedIn;
				} else if(data.productID == "fb_like"){
					canDisplay = PlayerData.Instance.LevelForKey("FB_LIKED") == 0;
				}
				else if(data.productID == "tw_follow"){
					canDisplay = PlayerData.Instance.LevelForKey("TW_FOLLOW") == 0;
				}
				else if(data.productID == "play_video_ad"){
					int remaining = PlayerData.Instance.LevelForKey("INCENTIVE_REMAINING");
					canDisplay = remaining > 0;
				}
				if (canDisplay) {
					GameObject obj = GameObject.Instantiate (inAppItemPrefab);
					obj.transform.SetParent (targetParent);
					// SetParent keeps the world transform by default, so local scale may change;
					// resetting it keeps the tile at its prefab scale.
					obj.transform.localScale = Vector3.one;
					OffersItem item = obj.GetComponent<OffersItem> ();
					item.panel = this;
					item.SetOffersData (data);
					offerItems.Add (item);
				}
			}
		}
	}
	public void DidShowAd(bool isSuccessful){
	}

	public void ShowModal(bool showClose, string title, string description,string confirm,float coinAmount,float rubyAmount,float sapphireAmount){
		if (modal != null) {
			modal.Close ();
			modal = null;
		}

		GameObject obj = GameObject.Instantiate (purchaseModalPrefab);
		obj.transform.SetParent (this.gameObject.transform);
		obj.transform.localScale = Vector3.one;

		// With zero offsets the modal's edges sit on its anchors, so anchors spanning the parent
		// make it fill the panel.
		obj.GetComponent<RectTransform> ().offsetMin = Vector2.zero;
		obj.GetComponent<RectTransform> ().offsetMax = Vector2.zero;

		modal = obj.GetComponent<EarningModal> ();
		modal.modalDelegate = this;
		modal.ActivateClose (showClose);
		modal.EnableDoublePane (false);
		modal.SetLocalizedString (title, description, confirm);
		modal.shopPrice.SetData (coinAmount, rubyAmount, sapphireAmount);
		// Each currency is credited at once, before the player confirms; the old total is stored
		// first so the confirm animation counts up from it. Amounts are truncated to int, e.g. 2.9
		// becomes 2.
		if (coinAmount > 0) {
			modal.hasCoin = true;
			modal.baseCoin = PlayerData.Instance.CurrentCoins;
			PlayerData.Instance.EarnCoins ((int)coinAmount);
			modal.coinCVC = PPCurrencySpawner.CoinCountForValue ((int)coinAmount);
		}
		if (rubyAmount > 0) {
			modal.hasRuby = true;
			modal.baseRuby = PlayerData.Instance.CurrentRubies;
			PlayerData.Instance.EarnRubyGems ((int)rubyAmount);
			modal.rubyCVC = PPCurrencySpawner.GemCountForValue ((int)rubyAmount);
		}

		if (sapphireAmount > 0) {
			modal.hasSapphire = true;
			modal.baseSapphire = PlayerData.Instance.CurrentSapphires;
			PlayerData.Instance.EarnSapphireGems ((int)sapphireAmount);
			modal.sapphireCVC = PPCurrencySpawner.GemCountForValue ((int)sapphireAmount);
		}

		// Saving here keeps the credit even if the modal is never confirmed.
		PlayerManager.Instance.Save ();
	}

	/// <summary>
	/// Same crediting and saving as ShowModal, but with the double-pane layout enabled.
	/// </summary>
	public void ShowTwoPaneModal(bool showClose, string title, string description,string confirm,float coinAmount,float rubyAmount,float sapphireAmount){
		if (modal != null) {
			modal.Close ();
			modal = null;
		}

		GameObject obj = GameObject.Instantiate (purchaseModalPrefab);
		obj.transform.SetParent (this.gameObject.transform);
		obj.transform.localScale = Vector3.one;

		obj.GetComponent<RectTransform> ().offsetMin = Vector2.zero;
		obj.GetComponent<RectTransform> ().offsetMax = Vector2.zero;

		modal = obj.GetComponent<EarningModal> ();
		modal.modalDelegate = this;
		modal.EnableDoublePane (true);
		modal.ActivateClose (showClose);
		modal.SetLocalizedString (title, description, confirm);
		modal.shopPrice.SetData (coinAmount, rubyAmount, sapphireAmount);
		if (coinAmount > 0) {
			modal.hasCoin = true;
			modal.baseCoin = PlayerData.Instance.CurrentCoins;
			PlayerData.Instance.EarnCoins ((int)coinAmount);
			modal.coinCVC = PPCurrencySpawner.CoinCountForValue ((int)coinAmount);
		}
		if (rubyAmount > 0) {
			modal.hasRuby = true;
			modal.baseRuby = PlayerData.Instance.CurrentRubies;
			PlayerData.Instance.EarnRubyGems ((int)rubyAmount);
			modal.rubyCVC = PPCurrencySpawner.GemCountForValue ((int)rubyAmount);
		}

		if (sapphireAmount > 0) {
			modal.hasSapphire = true;
			modal.baseSapphire = PlayerData.Instance.CurrentSapphires;
			PlayerData.Instance.EarnSapphireGems ((int)sapphireAmount);
			modal.sapphireCVC = PPCurrencySpawner.GemCountForValue ((int)sapphireAmount);
		}

		PlayerManager.Instance.Save ();
	}

	public void DidCloseModal (BasicModal obj)
	{

	}

	public void DidPressConfirm (BasicModal obj)
	{
		obj.Close ();

		EarningModal earn = obj as EarningModal;

		// The spawner is found by the CoinLayer tag on each confirm; each credited currency flies
		// from the confirm button, starting at the total recorded before crediting.
		PPCurrencySpawner spawner = GameObject.FindWithTag("CoinLayer").GetComponent<PPCurrencySpawner>();
		if (earn.hasCoin) {
			spawner.SpawnItem (obj.confirmButton.transform.position, earn.baseCoin, earn.coinCVC, CurrencyType.Coin, 1f);
		}
		if (earn.hasRuby) {
			spawner.SpawnItem (obj.confirmButton.transform.position, earn.baseRuby, earn.rubyCVC, CurrencyType.Ruby, 1f);
		}

		if (earn.hasSapphire) {
			spawner.SpawnItem (obj.confirmButton.transform.position, earn.baseSapphire, earn.sapphireCVC, CurrencyType.Sapphire, 1f);
		}
	}

	public void DidFBConnect(){

	}

	/// <summary>
	/// Called after a friend invite; the notice has zero amounts, so nothing is credited.
	/// </summary>
	public void TryFriendsCallback(IAppRequestResult result) {
		Debug.Log ("FB FREINDS RESULT: " + result.RawResult);

		ShowModal (false,"OffersFrame.Friend Invite Sent!","OffersFrame.FriendsInvited","Button.OK!",0,0,0);	
	}


	public void CheckIfFollowed(){
		if (SocialManager.CheckIfFollowed ()) {
			// The flags are set before rewarding, so LoadItems stops listing the follow offer
			// afterwards.
			PlayerData.Instance.SetKeyValue ("TW_FOLLOW_WAIT", 0);
			PlayerData.Instance.SetKeyValue ("TW_FOLLOW", 1);
			ShowModal (false, "OffersFrame.Congratulations!", "OffersFrame.TwitterFollowed", "Button.OK!", SocialManager.TW_FOLLOW_REWARD, 0, 0);	
		}
	}

	public void CheckIfLiked(){
		if (SocialManager.CheckIfLiked ()) {
			// Same pattern for the like: flags first, then FB_LIKED_REWARD coins.
			PlayerData.Instance.SetKeyValue ("FB_LIKED_WAIT", 0);
			PlayerData.Instance.SetKeyValue ("FB_LIKED", 1);
			ShowModal (false, "OffersFrame.Congratulations!", "OffersFrame.FacebookLiked", "Button.OK!", SocialManager.FB_LIKED_REWARD, 0, 0);	
		}
	}


	void OnApplicationPause(bool pauseStatus){
		// Checks only when the app resumes (pauseStatus false), such as after switching away to
		// another app.
		if (!pauseStatus) {
			CheckIfFollowed ();
			CheckIfLiked ();
		}
	}
}
