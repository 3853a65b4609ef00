/*
 * Shows statistics for one venue or for all venues as a daily graph and a scrolling list.
 * FinishedShowing fills the dropdown with an all-statistics entry followed by one entry per
 * unlocked venue, then triggers VenueSelectionChanged, which redraws the coins graph and rebuilds
 * the list. Dropdown index 0 maps to currentVenueSelection -1, which reads global keys, and index
 * n maps to venue n-1, whose player-data keys carry the prefix "VENUE{n-1}_". ShowStats builds
 * statsDataList and reloads the scroller, which pulls rows back through the
 * IEnhancedScrollerDelegate methods. The loading indicator started in Start is stopped once the
 * list is built.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Bribedex;
using SmartLocalization;
using SmartLocalization.Editor;
using TalnoRa.UI;
using TalnoRa.Constants;
using EnhancedUI.EnhancedScroller;

public class StatsPanel : IndicatorLoad, IEnhancedScrollerDelegate
{

    #region Member Variables

[SerializeField]
	private Dropdown dropdown;

	[SerializeField]
	private VenueList venueTemplates;

	[SerializeField]
	private GraphMaker graphMaker;
	/// <summary>
	/// Caps how many stored days ShowGraph plots.
	/// </summary>
	public int maxDaysOnGraph;

	public LocalizedText dailyStatTitle;

	public Lanretor.AssetLocation.AssetLocation graphButtonActive;
	public Lanretor.AssetLocation.AssetLocation graphButtonInactive;

	public Image coinsButton;
	public Image goodsButton;
	public Image customersButton;

	[SerializeField]
	private GameObject statsItemPrefab;

	[SerializeField]
	private SFXForwarder sfxForwarder;

    [SerializeField]
    private StatsList statsList;

	/// <summary>
	/// Key of the graph on screen: "coins", "goods", "customers" or empty. The ShowGraph methods
	/// skip redrawing when it already matches, and VenueSelectionChanged clears it to force a
	/// redraw.
	/// </summary>
	private string shownGraph;
	/// <summary>
	/// -1 for all venues, otherwise a zero-based venue index. It is always one less than the
	/// matching dropdown value.
	/// </summary>
	private int currentVenueSelection;

	private List<StatsItem> statsItemList;

    /// <summary>
    /// Rows for the scroller. Each ShowStats call replaces it with a new list.
    /// </summary>
    EnhancedUI.SmallList<StatsData> statsDataList;
    public EnhancedUI.EnhancedScroller.EnhancedScroller scroller;

    #endregion Member Variables

	#region Lifecycle

	private void Start()
	{
        // GetNumberOfCells reads statsDataList, so the list is created here before any reload can
        // ask for it.
        scroller.Delegate = this;
        statsDataList = new EnhancedUI.SmallList<StatsData>();

		StartIndicator();
	}

	public void FinishedShowing()
	{
		List<Dropdown.OptionData> optionDataList = new List<Dropdown.OptionData>();
		optionDataList.Add(new Dropdown.OptionData(LanguageManager.Instance.GetTextValue("StatsFrame.All Statistics")));
        // One entry per unlocked venue, in index order, so dropdown entry i+1 is venue i.
        for (int i = 0; i < PlayerData.Instance.LevelForKey("VENUES_UNLOCKED"); ++i)
        {
			optionDataList.Add(new Dropdown.OptionData(LanguageManager.Instance.GetTextValue("VenueName." + venueTemplates.GetVenueForIndex(i).name)));
		}
		dropdown.options = optionDataList;

		// Setting the value fires VenueSelectionChanged, which rebuilds the graph and list, only when
		// it changes; the same value rebuilds them here.
		if (dropdown.value == currentVenueSelection + 1){
			VenueSelectionChanged(dropdown.value);
		}
		else{
			dropdown.value = currentVenueSelection + 1;
		}
	}

	#endregion Lifecycle

	#region Public Methods

	public void VenueSelectionChanged(int index)
	{
		// Dropdown entry 0 is the all-statistics option, which becomes -1.
		currentVenueSelection = index - 1;

		// Clearing shownGraph lets the coins check below pass, so the graph is redrawn for the new
		// venue even if coins was already the graph shown.
		shownGraph = string.Empty;

		ShowGraphCoins(true);
		// Turning the coins toggle on keeps the toggle state in step with the graph just drawn.
		coinsButton.GetComponent<Toggle>().isOn = true;
		ShowStats();
	}

	public void ShowGraphCoins(bool selected)
	{
		// Toggle callback. Selecting redraws only when another graph is showing, and also swaps
		// the sprite, updates the title and plays the press sound. Deselecting only swaps in the
		// inactive sprite.
		if (selected){
			if (shownGraph != "coins"){
				ShowGraph("coins");

				dailyStatTitle.SetKey("StatsFrame.Daily Coins Earned");

				coinsButton.sprite = Lanretor.AssetLoader.AssetLoader.Instance.ObjectForKey<Sprite>(graphButtonActive.assetName, typeof(Sprite));
				shownGraph = "coins";
				sfxForwarder.PlayButtonPress();
			}
		}
		else{
			coinsButton.sprite = Lanretor.AssetLoader.AssetLoader.Instance.ObjectForKey<Sprite>(graphButtonInactive.assetName, typeof(Sprite));
		}
	}

	public void ShowGraphGoods(bool selected)
	{
		// Works the same way as ShowGraphCoins, for the goods graph and button.
		if (selected){
			if (shownGraph != "goods"){
				ShowGraph("goods");

				dailyStatTitle.SetKey("StatsFrame.Daily Goods Sold");

				goodsButton.sprite = Lanretor.AssetLoader.AssetLoader.Instance.ObjectForKey<Sprite>(graphButtonActive.assetName, typeof(Sprite));
				shownGraph = "goods";
				sfxForwarder.PlayButtonPress();
			}
		}
		else{
			goodsButton.sprite = Lanretor.AssetLoader.AssetLoader.Instance.ObjectForKey<Sprite>(graphButtonInactive.assetName, typeof(Sprite));
		}
	}

	public void ShowGraphCustomers(bool selected)
	{
		// Works the same way as ShowGraphCoins, for the customers graph and button.
		if (selected){
			if (shownGraph != "customers"){
				ShowGraph("customers");

				dailyStatTitle.SetKey("StatsFrame.Daily Customers Served");

				customersButton.sprite = Lanretor.AssetLoader.AssetLoader.Instance.ObjectForKey<Sprite>(graphButtonActive.assetName, typeof(Sprite));
				shownGraph = "customers";
				sfxForwarder.PlayButtonPress();
			}
		}
		else{
			customersButton.sprite = Lanretor.AssetLoader.AssetLoader.Instance.ObjectForKey<Sprite>(graphButtonInactive.assetName, typeof(Sprite));
		}
	}


	public void ShowStats()
	{
        StatsCategory[] stats = statsList.GetCategoryList();

		// Empty for all venues, so the global key is read. For venue 2 the key read is "VENUE2_"
		// plus the stat key.
		string venueKeyPrefix = string.Empty;
		if (currentVenueSelection > -1){
			venueKeyPrefix = "VENUE" + currentVenueSelection + "_";
		}

        statsDataList = new EnhancedUI.SmallList<StatsData>();

        foreach (StatsCategory stat in stats)
		{
			string result = string.Empty;

            bool isString = false;

			// valueType sets how the stored value is read and formatted. Any type other than
			// string, float or time is read as an int.
			if (stat.valueType == "string"){
				result = PlayerData.Instance.GetStringValueForKey(venueKeyPrefix + stat.key);
                isString = true;
			}
			else if (stat.valueType == "float"){
				result = (PlayerData.Instance.GetStatFloat(venueKeyPrefix + stat.key)).ToString();
			}
			else if (stat.valueType == "time"){
				// Time stats are stored as seconds, and leading zero units are dropped. For
				// example, 3725 seconds is 1 h 2 min 5 s and shows as "01:02:05", while 65 seconds
				// shows as "01:05".
				System.TimeSpan time = System.TimeSpan.FromSeconds(PlayerData.Instance.GetStatFloat(venueKeyPrefix + stat.key));
				if (time.Days > 0){
					// With whole days, for example, 90061 seconds shows as "01:01:01:01".
					result = string.Format("{0:D2}:{1:D2}:{2:D2}:{3:D2}", time.Days, time.Hours, time.Minutes, time.Seconds);
				}
				else if (time.Hours > 0){
					result = string.Format("{0:D2}:{1:D2}:{2:D2}", time.Hours, time.Minutes, time.Seconds);
				}
				else{
					result = string.Format("{0:D2}:{1:D2}", time.Minutes, time.Seconds);
				}
			}
			else{
				result = (PlayerData.Instance.GetStatInt(venueKeyPrefix + stat.key)).ToString();
			}

			// Empty and zero stats (a zero time too) are left out of the list. A float such as "0.5"
			// is still shown.
			if (result != string.Empty && result != "0" && result != "00:00")
			{
                statsDataList.Add(new StatsData(stat.label, result, isString));
			}

        }

        // Rebuilds the visible cells from the new list through the delegate methods below.
        scroller.ReloadData();

        // Hide indicator
        StopIndicator();
	}
	
	#endregion Public Methods

	#region Private Methods

	/// <summary>
	/// Reads the stored daily history for the category, either for the chosen venue or globally,
	/// and passes up to maxDaysOnGraph entries to graphMaker. When nothing is stored, it clears the
	/// graph instead.
	/// </summary>
	private void ShowGraph(string category)
	{
		string categoryKey = string.Empty;
		if (category == "coins"){
            categoryKey = "STATS_DAILY_COINS";
		}
		else if (category == "goods"){
			categoryKey = "STATS_DAILY_GOODS";
		}
		else if (category == "customers"){
			categoryKey = "STATS_DAILY_CUSTOMERS";
		}

		int daysCompleted;
		// A venue's day count comes from its own DAYS key. The all-venues view counts completed
		// days through Balance.
		if (currentVenueSelection > -1){
			string venueKeyPrefix = "VENUE" + currentVenueSelection + "_";
			categoryKey = venueKeyPrefix + categoryKey;

			daysCompleted = PlayerData.Instance.LevelForKey(venueKeyPrefix + "DAYS");
		}
		else{
			daysCompleted = Balance.CountDaysCompleted();
		}

		string strResult = PlayerData.Instance.GetStringValueForKey(categoryKey);
		// An unknown category or an empty stored string gives no data, so the graph is cleared.
		if (categoryKey == string.Empty || strResult == string.Empty){
			graphMaker.CleanGraph();
			return;
		}
        

		UpgradeString resultList = new UpgradeString(strResult);
		// Only the first maxDaysOnGraph entries are used. With 12 stored and a cap of 7, 7 are
		// plotted.
		int listCount = Mathf.Min(resultList.Count, maxDaysOnGraph);

		int[] saleList = new int[listCount];
		// The day writes its coin total unrounded (e.g. "12.5"), so values are read as floats.
		for (int i = 0; i < listCount; i++){
			saleList[i] = Mathf.RoundToInt(resultList.GetFloatForLevel(i));
		}

		// The second argument is the day number of the first point. With 20 days completed and 7
		// values, the graph starts at day 14, so the last point falls on day 20.
		graphMaker.SetData(saleList, daysCompleted - listCount + 1);
	}

	#endregion Private Methods

	#region AttachedCallbacks

	/// <summary>
	/// Sets the venue without touching the dropdown. FinishedShowing later selects dropdown value
	/// index + 1.
	/// </summary>
	public void SetVenueOnDropdown(int index)
	{
		currentVenueSelection = index;
	}

	#endregion AttachedCallbacks

    #region EnhancedScrollerDelegate

    public int GetNumberOfCells(EnhancedUI.EnhancedScroller.EnhancedScroller scroller)
    {
        return statsDataList.Count;
    }

    public float GetCellViewSize(EnhancedUI.EnhancedScroller.EnhancedScroller scroller, int dataIndex)
    {
        // Every row uses the prefab's height.
        return ((RectTransform)statsItemPrefab.transform).rect.height;
    }

    public EnhancedUI.EnhancedScroller.EnhancedScrollerCellView GetCellView(EnhancedUI.EnhancedScroller.EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        // Gets a reused or new cell built from the prefab's cell view, casts it to StatsItem and
        // fills it with this row's data.
        StatsItem item = scroller.GetCellView(statsItemPrefab.GetComponent<EnhancedUI.EnhancedScroller.EnhancedScrollerCellView>()) as StatsItem;
        item.SetStatsData(statsDataList[dataIndex]);
        return item;
    }
    #endregion EnhancedScrollerDelegate
}
