/*
 * Builds the store grid. Awake starts the loading indicator, and SetType sizes the cells for three
 * columns before LoadItems creates a tile per template of the chosen type. Prices the purchaser
 * has already received replace the defaults, and the indicator then stops. BuyItem disables the
 * frame and shows the global loading indicator during a purchase, and a PurchaseModalCloseEvent
 * turns the frame back on.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Lanretor.AssetLoader;
using SmartLocalization.Editor;
using Bribedex;

public class InAppPanel : IndicatorLoad, IInAppItemSource
{
	[SerializeField] InAppFrame inAppFrame;
	[SerializeField] Transform targetParent;
	[SerializeField] GameObject inAppItemPrefab;
	[SerializeField] GridLayoutGroup layoutGroup;
	[SerializeField] LocalizedText title;

	[SerializeField] InAppList inAppTemplates;
	/// <summary>
	/// Tiles accumulate across LoadItems calls; InAppFrame calls ClearItems on hide to destroy
	/// them.
	/// </summary>
	List<InAppItem> inAppItems;

	[SerializeField] GameObject purchaseCompleteModal;
	[SerializeField] Button backButton;
	[SerializeField] Text purchaseCompleteTitle;
	[SerializeField] Text purchaseCompleteBody;
	[SerializeField] Button purchaseCompleteButton;

	string type;

	void Awake() {
		inAppItems = new List<InAppItem> ();

		StartIndicator ();

		purchaseCompleteModal.SetActive(false);
	}

	public void UpdateText(string type) {
		if (type == "coins") {
			title.localizedKey = "InAppFrame.Get more coins!";
		} else if (type == "gems") {
			title.localizedKey = "InAppFrame.Get more gems!";
		}
	}

	public void SetType(string type) {
		
		this.type = type;
		Vector2 size = layoutGroup.cellSize;
		// Cell width is a third of the grid width minus half the horizontal spacing, with height
		// kept. For example, a width of 900 and spacing of 30 give 300 - 15 = 285.
		size.x = ((RectTransform)layoutGroup.transform).rect.width / 3 - layoutGroup.spacing.x / 2;
		layoutGroup.cellSize = size;


		LoadItems ();
	}

	public void LoadItems() {

		// An unknown type leaves this empty, so no tiles are made but the indicator still stops.
		InAppData[] data = new InAppData[0];

		if (type == "coins") {
			title.localizedKey = "InAppFrame.Get more coins!";
			data = inAppTemplates.GetInAppCoins ();
		} else if (type == "gems") {
			title.localizedKey = "InAppFrame.Get more gems!";
			data = inAppTemplates.GetInAppGems ();
		}

		foreach (var item in data) {
			GameObject gameobject = Instantiate (inAppItemPrefab);
			gameobject.transform.SetParent (targetParent);
			gameobject.transform.localScale = Vector3.one;
			InAppItem inAppItem = gameobject.GetComponent<InAppItem> ();
			inAppItem.inAppSource = this;
			inAppItem.SetInAppData (item);
			if (Singleton<Purchaser>.Instance.updatedPrices.Contains(item.productID)) {
				inAppItem.UpdatePrice ((string)Singleton<Purchaser>.Instance.updatedPrices [item.productID]);
			}


			inAppItems.Add (inAppItem);
		}
		StopIndicator ();
	}

	public void ClearItems() {
		foreach (var item in inAppItems) {
			Destroy (item.gameObject);
		}
		inAppItems.Clear ();
	}

	public void BuyItem(string product_id) {

		inAppFrame.Interactable = false;

		// Relies on an object tagged LoadingIndicator existing in the scene.
		LoadingIndicator indicator = GameObject.FindGameObjectWithTag ("LoadingIndicator").GetComponent<LoadingIndicator>();
		indicator.ShowLoading ();

		Singleton<Purchaser>.Instance.PurchaseInApp (product_id);

	}

	public void BuyItem (string product_id, InAppType type, int quantity){

		inAppFrame.Interactable = false;

		LoadingIndicator indicator = GameObject.FindGameObjectWithTag ("LoadingIndicator").GetComponent<LoadingIndicator>();
		indicator.ShowLoading ();

		Singleton<Purchaser>.Instance.PurchaseInApp (product_id, type, quantity);
	}

	void OnEnable() {
		Singleton<EventManager>.Instance.AddListener<PurchaseModalCloseEvent> (DidClosePurchaseModal);
	}

	void OnDisable() {
		Singleton<EventManager>.Instance.RemoveListener<PurchaseModalCloseEvent>(DidClosePurchaseModal);
	}

	public void DidClosePurchaseModal(PurchaseModalCloseEvent closeEvent) {
		// Any close event re-enables the frame, whatever the purchase outcome.
		inAppFrame.Interactable = true;
	}
}
