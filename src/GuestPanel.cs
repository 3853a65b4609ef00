/*
 * Runs a guest shop carousel that snaps each guest to the centre. Awake builds the data list with
 * a null at each end, and the scroller lays out guest cells and spacer cells through
 * GetNumberOfCells, GetCellViewSize and GetCellView. hashCells tracks live guest cells by data
 * index: they are added when created and removed when recycled, so snap and focus handlers can
 * reach them. Snapping selects a guest and shows the banner and buy button, scrolling hides them
 * again, and DidPressBuy spends currency to raise the selected guest's level by one. A tutorial
 * event can lock the buy button, and SelectGuestItem then leaves its interactable state alone.
 */
using UnityEngine;
using System.Collections;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;
using System.Collections.Generic;
using SmartLocalization;
using Bribedex;

public class GuestPanel : BuyingPanel, IEnhancedScrollerDelegate
{
	[SerializeField] private GameObject guestItemPrefab;
	[SerializeField] private GameObject spacingPrefab;
	[SerializeField] private GuestList guestsList;
	[SerializeField] private UnityEngine.UI.ScrollRect scrollRect;
	/// <summary>
	/// Maps data index to the live GuestItem; spacer cells are never stored, so a lookup for them
	/// yields null.
	/// </summary>
	Hashtable hashCells;

	/// <summary>
	/// Guest key that DidFocus scrolls to once; it is cleared only when the key is found in
	/// guestsList.
	/// </summary>
	public static string LastSelected = null;

	public CurrencyIcon currency;
	public GameObject gachaLockedObject;

	/// <summary>
	/// Index 0 and the last index hold null spacers, so a guest's data index is its guestsList
	/// index plus one.
	/// </summary>
	SmallList<GuestShopData> guestDataList;

	public float minimumWidth = 450;

		

	public EnhancedScroller scroller;

	public Animator bannerAnimator;
	public Animator buttonAnimator;
	public UnityEngine.UI.Text bannerText;

	public GuestItem selectedItem;

	public AudioSource didBuySfx;
	public AudioSource didSwooshSfx;

	/// <summary>
	/// Set while the tutorial has switched the button off; SelectGuestItem then skips every
	/// interactable change.
	/// </summary>
	private bool permaLockButton;
	void OnEnable ()
	{
		scroller.cellViewWillRecycle += WillRecycleCellView;
		scroller.scrollerSnapped += ScrollSnapped;
		scroller.scrollerScrollingChanged += ScrollChanged;
		scroller.cellViewVisibilityChanged += SetCellVisibility;

		Singleton<EventManager>.Instance.AddListener<TutorialActionEvent> (TutorialEventReceived);
	}
	void OnDisable ()
	{
		// The panel is cleared before the handlers are removed, so recycle callbacks fired by
		// ClearAll still reach WillRecycleCellView.
		ClearPanel ();
		scroller.cellViewWillRecycle -= WillRecycleCellView;
		scroller.scrollerSnapped -= ScrollSnapped;
		scroller.scrollerScrollingChanged -= ScrollChanged;
		scroller.cellViewVisibilityChanged -= SetCellVisibility;

		// The event manager may already be destroyed during teardown, so removal is guarded.
		if (Singleton<EventManager>.Instance != null) {
			Singleton<EventManager>.Instance.RemoveListener<TutorialActionEvent> (TutorialEventReceived);
		}
	}

	/// <summary>
	/// Each pair's value is parsed as a bool, and text that fails to parse counts as false and
	/// locks the button. When the table holds several pairs, the last one decides.
	/// </summary>
	public void TutorialEventReceived(TutorialActionEvent actionEvent) {
		if (actionEvent.eventKey == "ActivateGuestUI") {
			foreach (ActionKeyPair action in actionEvent.table) {
				bool value;
				bool.TryParse (action.value, out value);
				permaLockButton = !value;
				if (!value) {
					currency.button.enabled = false;
				} else {
					currency.button.enabled = true;
				}
			}
		}
	}

	void Awake ()
	{
		hashCells = new Hashtable ();
		guestDataList = new SmallList<GuestShopData> ();
		scroller.Delegate = this;

		// The leading and trailing nulls become spacer cells that let the first and last guests
		// reach the centre.
		guestDataList.Add (null);
		foreach (var shopData in guestsList.shopData) {
			guestDataList.Add (shopData);
		}
		guestDataList.Add (null);
	}

	void Start() {
		// Keeps the banner drawn above the scroller content.
		bannerAnimator.transform.SetAsLastSibling ();


	}

	/// <summary>
	/// Levels may have changed while the panel was hidden, so live cells are refreshed first. A
	/// pending LastSelected guest at list index 2 is then jumped to as data index 3 and snapped
	/// immediately.
	/// </summary>
	public void DidFocus() {
		foreach (GuestItem item in hashCells.Values) {
			if (item != null) {
				item.SetLevel (GetLevel(item.shopData.key));
			}
		}
		if (LastSelected != null) {
			int index = guestsList.IndexOfGuest (LastSelected);
			if (index >= 0) {
				scroller.JumpToDataIndex(index + 1, scroller.snapWatchOffset, scroller.snapCellCenterOffset, true, EnhancedScroller.TweenType.immediate, 0);
				scroller.Snap();
				LastSelected = null;
			}
		}
	}

	public void DidShow() {

	}

	public void OnClose() {
		if (selectedItem != null) {
			selectedItem.StopAllParticles ();
		}

	}

	public void FinishedShowing() {


		scroller.Velocity = new Vector2 (0, 0);
		// Velocity is zeroed so leftover momentum doesn't move the view; data index 1 is the first
		// real guest, past the leading spacer.
		scroller.JumpToDataIndex(1, scroller.snapWatchOffset, scroller.snapCellCenterOffset, true, EnhancedScroller.TweenType.immediate, 0);
		scroller.Snap();
		Singleton<EventManager>.Instance.TriggerEvent(new TutorialConditionEvent("DID_SHOW_GUEST_PANEL"));

	}

	public void ClearPanel() {
		scroller.ClearAll ();
		selectedItem = null;
	}

	public int GetNumberOfCells (EnhancedScroller scroller)
	{

		return guestDataList.Count;
	}

	/// <summary>
	/// Spacer width is half the viewport minus half a guest cell, so the guest beside it sits
	/// centred. For example, a 1200-wide viewport with minimumWidth 450 gives 600 - 225 = 375.
	/// </summary>
	public float GetCellViewSize (EnhancedScroller scroller, int dataIndex)
	{
		if (dataIndex == 0 || dataIndex + 1 == scroller.NumberOfCells) {
			return ((RectTransform)scroller.ScrollRect.transform).rect.width * 0.5f - minimumWidth * 0.5f; 
		} else {

			return minimumWidth;
		}
	}

	public EnhancedScrollerCellView GetCellView (EnhancedScroller scroller, int dataIndex, int cellIndex)
	{

		// A null entry gets a spacer cell. Guest cells come from the scroller's pool, receive data
		// and the current level, and are registered in hashCells.
		GuestShopData shopData = guestDataList [dataIndex];
		if (shopData != null) {
			GuestItem item = scroller.GetCellView (guestItemPrefab.GetComponent<EnhancedScrollerCellView> ()) as GuestItem;
			item.SetGuestData (shopData, dataIndex);
			item.SetLevel (GetLevel(item.shopData.key));

			hashCells [dataIndex] = item;
			return item;
		} else
		{
			EnhancedScrollerCellView cellView = scroller.GetCellView( spacingPrefab.GetComponent<EnhancedScrollerCellView>());
			return cellView;
		}
	}

	void SetCellVisibility (EnhancedScrollerCellView cellView)
	{
		GuestItem item = cellView as GuestItem;
		// Only cells active in the hierarchy are told they became visible.
		if (item != null && item.gameObject.activeInHierarchy) {
			item.DidBecomeVisible ();
		}
	}



	private void ScrollSnapped(EnhancedScroller scroller, int cellIndex, int dataIndex)
	{
		// Spacer indexes and unregistered indexes give null here, so snapping onto them does
		// nothing.
		GuestItem item = (GuestItem)hashCells[dataIndex];
		if (item != null)
		{
			scroller.snapping = false;
			SelectGuestItem (item);



			bannerAnimator.SetBool ("IsShown", true);
			buttonAnimator.SetBool ("IsShown", true);

			// The swoosh sound and the deselect/select pair run only when the snapped guest
			// differs from the current one.
			if (selectedItem != item) {
				AudioManager.PlaySFX (didSwooshSfx);
				if (selectedItem != null) {
					selectedItem.DidDeselect(true);
				}
				selectedItem = item;
				selectedItem.DidSelect();
			}


			Singleton<EventManager>.Instance.TriggerEvent(new TutorialConditionEvent("DID_SNAP_TO_GUEST"));

		}
	}

	void WillRecycleCellView (EnhancedScrollerCellView cellView)
	{
		// Removal keeps hashCells from pointing at a pooled cell that will be reused for other
		// data.
		hashCells.Remove (cellView.dataIndex);
		GuestItem item = cellView as GuestItem;
		if (item != null) {
			item.UnloadItem ();
		}
	}



	void ScrollChanged(EnhancedScroller scroller, bool scrolling) {
		// Only the start of scrolling is handled; ScrollSnapped shows the banner again once motion
		// ends on a guest.
		if (scrolling) {
			bannerAnimator.SetBool ("IsShown", false);
			buttonAnimator.SetBool ("IsShown", false);
			if (selectedItem != null) {
				selectedItem.DidDeselect (true);
				selectedItem = null;
			}
		}
	}
		

	public void SelectGuestItem(GuestItem item) {
		int level = GetLevel (item.shopData.key);

		// This reduces to canBeBought or already owned (level above 0); any other guest is shown
		// as unknown, with the gacha object in place of a price.
		if (item.shopData.canBeBought || (!item.shopData.canBeBought && level > 0)) {
			bannerText.text = item.shopData.nameKey;
			gachaLockedObject.SetActive (false);
			currency.gameObject.SetActive (true);
			// A guest at max level shows the localized max-level text instead of a price;
			// otherwise the price is the tier's cost for the current level.
			if (item.guestLevel >= Balance.guestMaxLevel) {
				if (!permaLockButton) {
					currency.button.interactable = false;
				}
				string getText = LanguageManager.Instance.GetTextValue ("GuestUI.Max_Level");
				currency.SetText (getText);
			} else {
				if (!permaLockButton) {
					currency.button.interactable = true;
				}
				CurrencyCost cost = item.shopData.guestPriceTier.CostForLevel (level);
				currency.SetPrice (cost);
			}
		} else {
			bannerText.text = LanguageManager.Instance.GetTextValue ("GuestUI.Unknown_Name");
			gachaLockedObject.SetActive (true);
			currency.gameObject.SetActive (false);
			if (!permaLockButton) {
				currency.button.interactable = false;
			}
		}
	}

	int GetLevel(string key) {
		return PlayerData.Instance.GetGuestLevel (key);
	}


	/// <summary>
	/// Raises the stored level by one, so the first purchase takes level 0 to 1.
	/// </summary>
	void DidUnlock(string key) {
		int level = PlayerData.Instance.GetGuestLevel (key);
		PlayerData.Instance.SetGuestLevel (key, level + 1);
	}

	public void DidPressBuy() {

		if (selectedItem != null) {
			

			int level = GetLevel (selectedItem.shopData.key);

			// Cost is taken at the level before the purchase, the same value SelectGuestItem
			// displayed.
			CurrencyCost cost = selectedItem.shopData.guestPriceTier.CostForLevel (level);

			bool success = PlayerData.Instance.CanBuy (cost);

			if (success) {

				// The level is raised before currency is spent, then saved, and a refresh event
				// updates the currency displays.
				DidUnlock (selectedItem.shopData.key);

				PlayerData.Instance.Spend (cost);
				PlayerManager.Instance.Save ();
				Singleton<EventManager>.Instance.TriggerEvent(new RefreshCurrencyEvent ());
				selectedItem.SetLevel (GetLevel (selectedItem.shopData.key));
				selectedItem.DidSelect ();
				selectedItem.DidBuy ();
				// Re-running selection refreshes the price or max-level state for the new level.
				SelectGuestItem (selectedItem);
				AudioManager.PlaySFX (didBuySfx);
			} else {
				// When the player can't afford the cost, the base panel's purchase modal opens for
				// the missing currency type.
				ShowPurchaseModal (cost.type);

			}
		}
	}
}
