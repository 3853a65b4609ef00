/*
 * Runs one shop day in a Unity scene and forwards catalog and balance queries to the serialized
 * list assets. A loading-finished event calls PlayNextDay, which either reloads the scene after an
 * unlock or builds a fresh per-day DataTable and shows the pregame frame. Frame-hide callbacks
 * then chain pregame to intro to the timed game, and the game frame's hide leads to evaluation and
 * the eval frame. During play, order generators build drink, snack and booster orders from venue
 * values, while the Earn, Customer and WasServed methods add counters to dayData. EvaluatePlayer
 * reads those counters at day end, writes results to dayData and PlayerData, reports stats and
 * saves.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Bribedex;
using Lanretor.Touch;
using Lanretor.UI;

/// <summary>
/// Implements IFrameDelegate so the frame manager's show and hide callbacks, registered in Start,
/// drive the day's phase sequence.
/// </summary>
public class GameManager : Singleton<GameManager>, IFrameLoad, IFrameDelegate 
{
	[SerializeField] PotionMasterList recipeList;
	[SerializeField] DispenserList dispenserList;
	[SerializeField] AddOnList addOnList;
	/// <summary>
	/// Used only by OrdersFromPresetString to resolve rune keys; runeList below serves availability
	/// checks and random rune picks.
	/// </summary>
	[SerializeField] RuneAssets runeAssets;
	[SerializeField] CustomerMasterList masterList;
	[SerializeField] SnackList snackList;
	[SerializeField] BoosterList boosterList;
	[SerializeField] MiscellaneousList miscList;
	[SerializeField] VenueList venueList;
	[SerializeField] CupList cupList;
	[SerializeField] RuneAssets runeList;
	[SerializeField] AchievementsList achievementsList;
	[SerializeField] LeaderboardsList leaderboardsList;
	[SerializeField] GoogleEventsList googleEventsList;
	[SerializeField] OrderAvailabilityList availabilityList;
	[SerializeField] UnlockList unlocks;
	[SerializeField] DailyTaskList dailyTaskList;

	[SerializeField] Canvas worldCanvas, gameCanvas;

	/// <summary>
	/// Set from unlocks.CheckUnlocks at the end of EvaluatePlayer and read by PlayNextDay to choose
	/// between a scene reload and an in-place reset.
	/// </summary>
	private bool didUnlock = false;

	[SerializeField] AudioSource audioSource;
	[SerializeField] AudioClip dayStartAudio, dayEndAudio, countdownAudio;
	/// <summary>
	/// Keeps the countdown clip to one play per day; InitializeGame clears it.
	/// </summary>
	private bool triggerCountdown = false;

	/// <summary>
	/// Time.time is scaled time, so stretches spent at timeScale 0 do not add to the day time
	/// recorded in EvaluatePlayer.
	/// </summary>
	private float dayStartTime;

	public Canvas WorldCanvas{get{return worldCanvas;}}
	public Canvas GameCanvas{get{return gameCanvas;}}

	#region Singleton init
	/// <summary>
	/// Initialize runs only when the singleton Instance is this object; any other GameManager
	/// destroys its own GameObject, and nothing happens while Instance is null.
	/// </summary>
	void Awake() 
	{
		if(GameManager.Instance != null)
		{
			if (Instance == this)
			{
				Initialize();
			}
			else
			{
				Destroy(gameObject);
			}
		}
	}

	private string nextFrame;

	private GamePhase _phase;
	/// <summary>
	/// Write-only: each assignment broadcasts a GamePhaseEvent, skipped when no EventManager
	/// exists.
	/// </summary>
	private GamePhase Phase
	{
		set
		{
			_phase = value;

			if(EventManager.Instance != null)
			{
				EventManager.Instance.TriggerEvent(new GamePhaseEvent(value));
			}
		}
	}

	public GameFrame gameFramePrefab;
	public PregameFrame pregameFramePrefab;
	public EvalFrame evalFramePrefab;

	/// <summary>
	/// runningTime counts up from 0 to maxTime; timeMult is 1/maxTime and turns remaining time into
	/// a 0..1 fraction for the display.
	/// </summary>
	private float runningTime;
	private float maxTime;
	private float timeMult;

	private int dayCount;
	/// <summary>
	/// Per-day statistics table, replaced in ResetGame; the same instance is handed to PregameFrame
	/// and EvalFrame, so they see every value written during the day.
	/// </summary>
	private DataTable dayData;

	/// <summary>
	/// Set from TutorialManager when loading starts, and cleared when a tutorial phase change
	/// reports Ended.
	/// </summary>
	public bool hasTutorial;

	/// <summary>
	/// The ExitSceneEvent listener is registered once; the other four listeners stay until
	/// WillLeaveScene removes them.
	/// </summary>
	void Initialize()
	{
		Phase = GamePhase.Invalid;

		EventManager.Instance.AddListenerOnce<ExitSceneEvent>(WillLeaveScene);
		EventManager.Instance.AddListener<LoadingFinishEnd>(this.OnFinishLoad);
		EventManager.Instance.AddListener<LoadingFinishStart>(this.OnFinishStart);

		EventManager.Instance.AddListener<TutorialActionEvent>(TutorialEventReceived);
		EventManager.Instance.AddListener<TutorialPhaseChange>(TutorialStateChangeEvent);
	}
	#endregion

	#region Global controls
	/// <summary>
	/// Saves timeScale before zeroing it and restores it on resume. Pausing twice saves 0 the
	/// second time, so resume falls back to 1; resuming without a prior pause also gives 1, because
	/// lastSpeed starts at 0.
	/// </summary>
	public void PauseGame(bool isPaused) 
	{
		if(isPaused)
		{
			// timeTask is null until StartGame first runs, so pausing in the pregame only changes
			// timeScale.
			if(timeTask != null) {timeTask.Pause();}
			lastSpeed = Time.timeScale;
			Time.timeScale = 0f;
		}
		else
		{
			if(timeTask != null) {timeTask.Resume();}
			if(lastSpeed <= 0f){lastSpeed = 1f;}
			Time.timeScale = lastSpeed;
		}
	}
	#endregion

	#region Potions + fill management
	public Fill FillForKey(short key) 
	{
		Fill fill = recipeList.FillForKey(key);
		return fill;
	}

	public ServingCup RandomCup(CupSize size) 
	{
		return cupList.RandomCup(size);
	}

	/// <summary>
	/// Builds a cup whose layer count and per-layer colour counts come from
	/// Balance.SequenceGenerator; add-on kinds are decided per layer by RandomFill, and the
	/// concrete add-ons are drawn once at the end.
	/// </summary>
	public CupData GenerateRandomCup(PreferenceString drinkPref, int components)
	{

		// These flags go into RandomFill as the add-ons already taken (unavailable, or picked by an
		// earlier layer); the picks of every layer decide which add-ons are attached below.
		bool[] addOnAvailable = {!addOnList.AreCondimentsAvailable(), !addOnList.AreGarnishesAvailable(), !runeList.AreRunesAvailable()};
		bool[] addOnPicked = new bool[3];
		int maxFill = 1;

		// The chance of allowing more than one layer grows with component count: 5 components give
		// a 0.30 chance to use the venue's maximum layer count, otherwise the cup has one layer;
		// from 17 components on it is certain.
		if(UnityEngine.Random.value < components*0.06f)
		{
			maxFill = venueList.GetMaxCupLayers();
		}

		int[] fillColorSequence = Balance.SequenceGenerator(components, maxFill, 3, true);

		// The sequence length is cast straight to CupSize, so the number of layers selects the cup
		// size.
		CupData tmpCup = new CupData((CupSize)fillColorSequence.Length);
		for(int i = 0; i < fillColorSequence.Length; i++)
		{
			FillExtended tmpFill = recipeList.RandomFill(fillColorSequence[i], drinkPref.GetPreferenceList(), addOnAvailable);
			tmpCup.AddFill(tmpFill.fill);
			addOnPicked[0] |= tmpFill.condiment;
			addOnPicked[1] |= tmpFill.garnish;
			addOnPicked[2] |= tmpFill.rune;
			// Once any layer picks an add-on kind it is marked taken, so later layers cannot pick
			// that kind again; a cup has at most one condiment, one garnish and one rune.
			for(int k = 0; k < 3; k++) { addOnAvailable[k] |= addOnPicked[k]; }
		}

		// A null draw from the list leaves the cup without that add-on.
		if(addOnPicked[0]) //Condiments
		{
			AddOnData addOnData = addOnList.RandomCondiment();
			if(addOnData != null)
			{
				tmpCup.AddAddOn(addOnData);
			}
		}

		if(addOnPicked[1]) //Garnishes
		{
			AddOnData addOnData = addOnList.RandomGarnish();
			if(addOnData != null)
			{
				tmpCup.AddAddOn(addOnData);
			}
		}

		if(addOnPicked[2]) //Runes
		{
			RuneDetail runeDetail = runeList.RandomRune();
			if(runeDetail != null)
			{
				tmpCup.AddRune(runeDetail.RuneData());
			}
		}

		return tmpCup;
	}

	/// <summary>
	/// Boss-order cup: the layer count, colour total and add-on budget come from the venue's boss
	/// order rather than from chance.
	/// </summary>
	public CupData GenerateRandomSpecialCup(PreferenceString drinkPref)
	{
		int layers = venueList.GetBossOrder().layers;
		int totalAdds = venueList.GetBossOrder().maxEssences; //An essence is a single color chunk of a potion (1, 2, or 3 colors)
		int addOnCount = venueList.GetBossOrder().maxAddOns;

		bool condiment = false;
		bool garnish = false;
		bool rune = false;

		// The budget is spent in a fixed order: condiment, garnish, rune. With maxAddOns 2 and all
		// three available, the cup gets a condiment and a garnish but no rune.
		if(addOnCount > 0 && addOnList.AreCondimentsAvailable())
		{
			condiment = true;
			addOnCount--;
		}

		if(addOnCount > 0 && addOnList.AreGarnishesAvailable())
		{
			garnish = true;
			addOnCount--;
		}

		if(addOnCount > 0 && runeList.AreRunesAvailable())
		{
			rune = true;
			addOnCount--;
		}

		// The last argument here is false, where GenerateRandomCup passes true.
		int[] fillColorSequence = Balance.SequenceGenerator(totalAdds, layers, 3, false);

		CupData tmpCup = new CupData((CupSize)fillColorSequence.Length);
		for(int i = 0; i < fillColorSequence.Length; i++)
		{
			// All three flags are true so RandomFill treats every add-on kind as taken; the
			// add-ons come only from the budget above.
			Fill tmpFill = recipeList.RandomFill(fillColorSequence[i], drinkPref.GetPreferenceList(), new bool[]{true,true,true}).fill;
			tmpCup.AddFill(tmpFill);
		}

		if(condiment) //Condiments
		{
			AddOnData addOnData = addOnList.RandomCondiment();
			if(addOnData != null)
			{
				tmpCup.AddAddOn(addOnData);
			}
		}

		if(garnish) //Garnishes
		{
			AddOnData addOnData = addOnList.RandomGarnish();
			if(addOnData != null)
			{
				tmpCup.AddAddOn(addOnData);
			}
		}

		if(rune) //Runes
		{
			RuneDetail runeDetail = runeList.RandomRune();
			if(runeDetail != null)
			{
				tmpCup.AddRune(runeDetail.RuneData());
			}
		}

		return tmpCup;
	}

	int CheckUnlockedLayerCount()
	{
		int fillCount = availabilityList.GetAvailableItems(PlayerData.Instance.GetCurrentVenue()).maxFillOnCup;

		int extraLayerLevel = PlayerData.Instance.LevelForKey("TWO_LAYER_POTION_UNLOCK");

		int layerCount = 1;

		if(extraLayerLevel == 1)
		{
			layerCount = 2;
		}

		int maxFill = Mathf.Min(fillCount, layerCount);

		return maxFill;
	}

	public void SetAvailableFills(List<short> available)
	{
		recipeList.SetAvailableFills(available);
	}

	public List<short> GetAvailableFills()
	{
		return recipeList.GetAvailableFills();
	}

	public void SetAvailableAddOns(List<string> available)
	{
		addOnList.SetAvailableAddOns(available);
	}

	public void SetAvailableRunes(List<string> available)
	{
		runeList.SetAvailableRunes(available);
	}

	public void SetAvailableBoosters(List<string> available)
	{
		boosterList.SetAvailableBoosters(available);
	}

	public void SetAvailableSnacks(List<string> available)
	{
		snackList.SetAvailableSnacks(available);
	}

	static int MaxFillForCupSize(CupSize size)
	{
		switch (size)
		{
		case CupSize.Large:
			return 3;
		case CupSize.Small:
			return 1;
		case CupSize.Medium:
			return 2;
		}
		return 0;
	}
	#endregion
	#region Order generation
	public AddOnDetail AddOnDetailForKey(string key)
	{
		return addOnList.AddOnDetailForKey(key);
	}

	public AddOnDetail AddOnDetailForKey(string key, AddOnLevels levels)
	{
		return addOnList.AddOnDetailForKey(key,levels);
	}

	public BoosterDetail BoosterDetailForKey(string key)
	{
		return boosterList.BoosterDetailForKey(key);
	}

	public CustomerData GetCustomerData(CustomerKey key)
	{
		return masterList.CustomerDataWithKey(key);
	}

	/// <summary>
	/// Draws a component count per order, capped so the running total never exceeds maxComponents,
	/// then turns each slot into a drink or snack order, plus at most one booster.
	/// </summary>
	public List<OrderData> GenerateOrderList(PreferenceString drinkPref)
	{
		List<OrderData> newOrderList = new List<OrderData>();
		int orderCount = venueList.GetOrdersPerCustomer();

		int minComponents = venueList.GetMinComponents();
		int maxComponents = venueList.GetMaxComponents();

		int componentCount = 0;

		int[] components = new int[orderCount];

		for(int i = 0; i < orderCount; i++)
		{
			// Stops early once the total is used up. With 3 slots, a maximum of 5 and draws of 3
			// and 4, the slots get 3 and min(4, 2) = 2, the third pass finds 5 and cuts orderCount
			// to 2.
			if(componentCount == maxComponents) //Check if at max component total
			{
				orderCount = i;
				break;
			}

			int newComponentCount = venueList.GetComponentsPerOrder();
			newComponentCount = Mathf.Min(newComponentCount,maxComponents-componentCount);
			componentCount += newComponentCount;
			components[i] = newComponentCount;
		}

		int snacks = 0;

		for(int i = 0; i < orderCount; i++)
		{
			if(snackList.AreSnacksLocked() || UnityEngine.Random.Range(0f,1f) < Balance.drinkOrderChance) //Snacks are mandatory until they are unlocked
			{
				// At most two drink orders are made per customer. Further slots that pick a drink
				// become snacks, or are dropped while snacks are locked.
				if(snacks < 2)
				{
					snacks++;
					newOrderList.Add(GenerateDrinkOrder(drinkPref,components[i]));
				}
				else if(!snackList.AreSnacksLocked())
				{
					newOrderList.Add(GenerateSnackOrder());
				}
			}
			else
			{
				newOrderList.Add(GenerateSnackOrder());
			}
		}

		// The booster order is appended after all drinks and snacks, and only while boosters are
		// available.
		if(boosterList.AreBoostersAvailable() && UnityEngine.Random.Range(0f,1f) < Balance.boosterOrderChance)
		{
			newOrderList.Add(GenerateBoosterOrder());
		}

		return newOrderList;
	}

	/// <summary>
	/// Parses one preset order from a pipe-separated string whose first field picks the type:
	/// "0|size|fills|addOns|runes" for a drink, "1|snackIndex" for a snack, "2|boosterKey" for a
	/// booster. For example "0|2|3,5||" makes a drink with cup size 2, fills 3 and 5 and no add-ons
	/// or runes. Any other type gives null.
	/// </summary>
	public OrderData OrdersFromPresetString(string presetString)
	{
		string[] components = presetString.Split(new char[]{'|'});

		int index = 0;

		int orderType = 0;

		// An unparseable type field leaves 0 and is read as a drink.
		int.TryParse(components[index++], out orderType);

		if(orderType == 0)
		{
			int cupSizeIndex = 0;
			// A drink needs all five fields, even empty ones; fewer pipe segments make the
			// indexing throw IndexOutOfRangeException.
			int.TryParse(components[index++],out cupSizeIndex);

			CupData cd = new CupData((CupSize)cupSizeIndex);

			string[] fillsInds = components[index++].Split(new char[]{','});
			for(int i = 0; i < fillsInds.Length; i++)
			{
				short fillKey = 1;
				// A failed TryParse sets fillKey to 0, replacing the initial 1.
				short.TryParse(fillsInds[i],out fillKey);
				Fill fill = recipeList.FillForKey(fillKey);
				cd.AddFill(fill);
			}

			string addOnKeysString = components[index++];
			if(addOnKeysString.Length > 0)
			{
				string[] addOnKeys = addOnKeysString.Split(new char[]{','});
				foreach(string s in addOnKeys)
				{
					AddOnData aod = addOnList.AddOnDataForKey(s);
					cd.AddAddOn(aod);
				}
			}

			string runeKeysString = components[index++];
			if(runeKeysString.Length > 0)
			{
				string[] runeKeys = runeKeysString.Split(new char[]{','});
				foreach(string s in runeKeys)
				{
					// Unknown rune keys are skipped, while add-on results above are added as
					// returned.
					RuneData rd = runeAssets.RuneDataForKey(s);
					if(rd != null)
					{
						cd.AddRune(rd);
					}
				}
			}

			// The cup's look is drawn at random for the parsed size.
			CupDetail cupDetail = cupList.RandomCupDetail(cd.cupSize);

			return new DrinkOrderData(cd,cupDetail);
		}
		else if(orderType == 1) //SNACK
		{
			int snackIndex = 0;
			int.TryParse(components[index++],out snackIndex);

			SnackDetail sd = snackList.SnackDetailForIndex(snackIndex);

			// The snack's price follows the player's upgrade level for that snack.
			int snackUpgradeLevel = PlayerData.Instance.LevelForKey(sd.priceUpgradeKey);

			return new SnackOrderData(sd.Data(snackUpgradeLevel),sd);
		}
		else if(orderType == 2) //BOOSTER
		{
			string key = components[index++];
			BoosterDetail bd = boosterList.BoosterDetailForKey(key);
			BoosterData data = bd.BoosterData();
			return new BoosterOrderData(data,bd);
		}

		return null;
	}

	DrinkOrderData GenerateDrinkOrder(PreferenceString drinkPref, int components)
	{
		CupData cupData = GenerateRandomCup(drinkPref, components);
		CupDetail cupDetail = cupList.RandomCupDetail(cupData.cupSize);
		return new DrinkOrderData(cupData,cupDetail);
	}

	/// <summary>
	/// A random snack priced at the player's current upgrade level for it.
	/// </summary>
	public SnackOrderData GenerateSnackOrder()
	{
		SnackDetail sd = snackList.RandomSnackDetail();
		int snackUpgradeLevel = PlayerData.Instance.LevelForKey(sd.priceUpgradeKey);
		return new SnackOrderData(sd.Data(snackUpgradeLevel),sd);
	}

	public BoosterOrderData GenerateBoosterOrder()
	{
		BoosterDetail bd = boosterList.RandomBooster();
		return new BoosterOrderData(bd.BoosterData(),bd);
	}
	#endregion
	#region Special Orders
	/// <summary>
	/// Boss-order list: a fixed count of special drinks first, then a fixed count of snacks, with
	/// no booster.
	/// </summary>
	public List<OrderData> GenerateSpecialOrderList(PreferenceString drinkPref)
	{
		List<OrderData> newOrderList = new List<OrderData>();

		for(int i = 0; i < venueList.GetBossOrder().potions; i++)
		{
			newOrderList.Add(GenerateSpecialDrinkOrder(drinkPref));
		}

		for(int i = 0; i < venueList.GetBossOrder().snacks; i++)
		{
			newOrderList.Add(GenerateSnackOrder());
		}

		return newOrderList;
	}

	DrinkOrderData GenerateSpecialDrinkOrder(PreferenceString drinkPref)
	{
		CupData cupData = GenerateRandomSpecialCup(drinkPref);
		CupDetail cupDetail = cupList.RandomCupDetail(cupData.cupSize);
		return new DrinkOrderData(cupData,cupDetail);
	}
	#endregion
	#region Meta-data extraction
	/// <summary>
	/// Order of bundles: the current venue's background, then the serialized extra bundles, then
	/// whatever the cup list needs.
	/// </summary>
	public List<string> AssetsToLoad()
	{
		List<string> assetsToLoad = new List<string>();

		VenueData vd = GetVenueForIndex(PlayerData.Instance.GetCurrentVenue());

		assetsToLoad.Add(vd.background.assetBundleName);

		foreach(string bundleName in assetBundlesToLoad)
		{
			assetsToLoad.Add(bundleName);
		}

		List<string> cupAssets = cupList.AssetsToLoad();
		if(cupAssets.Count > 0)
		{
			foreach(string cupAssetBundle in cupAssets)
			{
				assetsToLoad.Add(cupAssetBundle);
			}
		}

		return assetsToLoad;
	}

	public int GetMixingCupCountForLevel(int level)
	{
		return miscList.GetMixingCupsForLevel(level);
	}

	public float GetCleaningTimeForLevel(int level)
	{
		return miscList.GetCleaningTimeForLevel(level);
	}

	public float GetTableTipIncreaseForLevel(int level)
	{
		return miscList.GetTableTipIncreaseForLevel(level);
	}

	public float GetCounterPatienceIncreaseForLevel(int level)
	{
		return miscList.GetCounterPatienceIncreaseForLevel(level);
	}

	public float GetBaseDayDuration()
	{
		return miscList.GetBaseDayDuration();
	}

	public float GetCurrentDayDuration()
	{
		return miscList.GetCurrentDayDuration();
	}

	public float GetCurrentPatienceBonus()
	{
		return miscList.GetCurrentPatienceBonus();
	}

	public float GetCurrentTipBonus()
	{
		return miscList.GetCurrentTipBonus();
	}

	public float GetGrillCookReduction(int level)
	{
		return miscList.GetCookingTimeReductionForLevel(level);
	}

	public SnackDetail SnackDetailForKey(string key)
	{
		return snackList.SnackDetailForKey(key);
	}

	public VenueData GetVenueForIndex(int index)
	{
		return venueList.GetVenueForIndex(index);
	}

	public VenueData[] GetVenueList()
	{
		return venueList.GetVenueList();
	}

	public string GetRandomCustomerForCurrentVenue(bool special)
	{
		int currentVenue = PlayerData.Instance.GetCurrentVenue();
		return venueList.GetRandomCustomerForVenue(currentVenue, special);
	}

	public int GetBonusPerEmblem()
	{
		int currentVenue = PlayerData.Instance.GetCurrentVenue();
		return venueList.GetVenueForIndex(currentVenue).emblemBonus;
	}

	/// <summary>
	/// The venue's arrival rate reduced by the player's current arrival-rate reduction.
	/// </summary>
	public float GetArrivalRate()
	{
		return venueList.GetArrivalRate()-miscList.GetCurrentArrivalRateReduction();
	}

	public float GetAverageArrivalRate()
	{
		return venueList.GetAverageArrivalRate();
	}

	public int GetCustomersPerArrival()
	{
		return venueList.GetCustomersPerArrival();
	}

	public int GetAddOnZOrder(string key)
	{
		return cupList.GetAddOnZOrder(key);
	}
	#endregion
	#region Day management
	/// <summary>
	/// Touch stays off during the pregame; hiding the pregame frame reaches FrameDidHide, which
	/// starts the intro.
	/// </summary>
	void StartPregame()
	{
		TouchManager.SetTouchEnabled(false);
		Frame frame = Instantiate(pregameFramePrefab).GetComponent<Frame>();
		PPFrameManager.Instance.Show(frame,true);
		audioSource.clip = dayStartAudio;
		AudioManager.PlaySFX(audioSource);
	}

	void StartIntro()
	{
		Phase = GamePhase.Intro;
		StartCoroutine(IntroRoutine());
	}

	/// <summary>
	/// Shows the game frame and waits one scaled second before the timer starts.
	/// </summary>
	IEnumerator IntroRoutine()
	{
		Singleton<BGMPlayer>.Instance.bgmSource.Play();

		Frame frame = Instantiate(gameFramePrefab).GetComponent<Frame>();
		PPFrameManager.Instance.Show(frame, true);

		yield return new WaitForSeconds(1f);

		StartGame();
	}

	Task timeTask;
	bool timeActive;

	/// <summary>
	/// GetCurrentDayDuration must be positive; a zero duration makes timeMult infinite.
	/// </summary>
	void InitializeGame()
	{
		maxTime = GetCurrentDayDuration();
		timeMult = 1f/maxTime;

		runningTime = 0f;
		triggerCountdown = false;

		// dayStartTime is taken here, so the recorded day time excludes the pregame and intro.
		dayStartTime = Time.time;

		dayCount++;

		UpdateCoinDisplay();
		UpdateTimeDisplay();
	}

	/// <summary>
	/// Phase is set to Game last, after the timer and touch are live, so GamePhaseEvent listeners
	/// see a running day.
	/// </summary>
	public void StartGame()
	{
		InitializeGame();

		timeTask = new Task(this,TimerRoutine(), false);
		timeActive = true;

		TouchManager.SetTouchEnabled(true);

		Singleton<TutorialManager>.Instance.LoadCurrentDay();

		if(timeActive)
		{
			timeTask.StartOrResume();
		}

		Phase = GamePhase.Game;
	}

	/// <summary>
	/// Advances by scaled deltaTime each frame, so timeScale 0 or a paused task freezes the day.
	/// The countdown plays at maxTime - 10: for a 90-second day, at 80 seconds. TimeRoutineEvent
	/// fires once the loop ends.
	/// </summary>
	IEnumerator TimerRoutine()
	{
		while(runningTime < maxTime)
		{
			runningTime += Time.deltaTime;

			UpdateTimeDisplay();

			if(runningTime >= maxTime-10 && !triggerCountdown)
			{
				audioSource.clip = countdownAudio;
				AudioManager.PlaySFX(audioSource);
				triggerCountdown = true;
			}

			yield return null;
		}

		if(EventManager.Instance != null)
		{
			EventManager.Instance.TriggerEvent(new TimeRoutineEvent());
		}
	}

	/// <summary>
	/// The timer loop exits at its next check; if the countdown had not played yet, it is skipped.
	/// </summary>
	public void ForceEndDay()
	{
		runningTime = maxTime;
	}

	/// <summary>
	/// Starts a half-second music fade; the day-end clip plays once the fade finishes.
	/// </summary>
	public void PlayDayEndAudio()
	{
		StartCoroutine(FadeOutBGM(.5f));
	}

	/// <summary>
	/// Hiding the current (game) frame reaches FrameDidHide, which starts the post-game.
	/// </summary>
	public void StartOutro()
	{
		Phase = GamePhase.Outro;
		PPFrameManager.Instance.HideCurrent(true);
		TouchManager.SetTouchEnabled(false);
	}

	IEnumerator OutroWaitRoutine()
	{
		//Outro
		yield return new WaitForSeconds(5f);
	}

	/// <summary>
	/// The tutorial condition fires before the phase change, and evaluation waits half a scaled
	/// second.
	/// </summary>
	public void StartPostGame()
	{
		EventManager.Instance.TriggerEvent(new TutorialConditionEvent("DAY_DID_END"));
		Phase = GamePhase.Postgame;
		StartCoroutine(PostGameRoutine(.5f));
	}

	/// <summary>
	/// EvaluatePlayer runs before the eval frame is made, so dayData is complete when FrameWillShow
	/// hands it over.
	/// </summary>
	public IEnumerator PostGameRoutine(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		EvaluatePlayer();

		Frame frame = Instantiate(evalFramePrefab).GetComponent<Frame>();
		PPFrameManager.Instance.Show(frame,true);

		Singleton<TutorialManager>.Instance.LoadEndDay();
	}

	/// <summary>
	/// Lowers volume by deltaTime/duration each frame, so from full volume it takes about duration
	/// seconds. It then restores the configured music volume so the next play is audible, and plays
	/// the end clip. At timeScale 0 the fade does not progress.
	/// </summary>
	public IEnumerator FadeOutBGM(float duration)
	{
		while(Singleton<BGMPlayer>.Instance.bgmSource.volume > 0f)
		{
			Singleton<BGMPlayer>.Instance.bgmSource.volume -= Time.deltaTime/duration;
			yield return null;
		}
		Singleton<BGMPlayer>.Instance.bgmSource.Stop();
		Singleton<BGMPlayer>.Instance.bgmSource.volume = AudioManager.musicVolume;
		audioSource.clip = dayEndAudio;
		AudioManager.PlaySFX(audioSource);
	}

	void EvaluatePlayer()
	{

		// The venue index from "VENUE_ACTIVE" prefixes every per-venue key below.
		int currentVenue = PlayerData.Instance.LevelForKey("VENUE_ACTIVE");

		//UPDATE DAYS PLAYED
		IncreaseDaysPlayedForCurrentVenue();

		//CALCULATE CUSTOMER ATTITUDES
		int satisfied = dayData.IntForKey("CUSTOMERS_HAPPY_KEY");
		int unsatisfied = dayData.IntForKey("CUSTOMERS_ANGRY_KEY");
		int missed = dayData.IntForKey("CUSTOMERS_MISSED_KEY");
		int finishedOrders = satisfied + unsatisfied;

		//CALCULATE GOODS
		int drinksServed = dayData.IntForKey("DRINKS_SERVED_KEY");
		int snacksServed = dayData.IntForKey("SNACKS_SERVED_KEY");
		int drinksWasted = dayData.IntForKey("DRINKS_WASTED_KEY");
		int snacksWasted = dayData.IntForKey("SNACKS_WASTED_KEY");
		int goodsServed = drinksServed + snacksServed;
		int goodsWasted = drinksWasted + snacksWasted;

		//CALCULATE SATISFACTION LEVEL FOR DAY
		float happinessOnDay = dayData.FloatForKey("CUSTOMERS_SATISFACTION_KEY");
		// Average satisfaction over finished customers, with missed ones left out: 4 happy and 1
		// angry with a satisfaction sum of 12 give 2.4.
		float satisfactionOnDay = finishedOrders == 0 ? 0 : happinessOnDay / finishedOrders;
		dayData.SetFloatForKey("SATISFACTION_ON_DAY",satisfactionOnDay);

		//CALCULATE MASTERY LEVEL FOR DAY
		float customerMastery = 0;

		if(satisfied + unsatisfied == 0)
		{
			customerMastery = 0;
		}
		else
		{
			customerMastery = (float)satisfied / (satisfied + unsatisfied);
		}

		float goodsMastery;
		if(goodsServed + goodsWasted == 0)
		{
			goodsMastery = 0;
		}
		else
		{
			goodsMastery = (float)goodsServed / (goodsServed + goodsWasted);
		}

		// The mean of the two ratios: 4 of 5 customers happy (0.8) and 9 goods served with 1
		// wasted (0.9) give 0.85.
		float levelMastery = (customerMastery + goodsMastery)/2; 

		//GIVE BONUS IF: customers saitified goal
		dayData.SetIntForKey("GOODS_SOLD",goodsServed);
		dayData.SetIntForKey("GOODS_WASTED",goodsWasted);
		dayData.SetFloatForKey("LEVEL_MASTERY",levelMastery);
		dayData.SetIntForKey("EMBLEMS_EARNED_KEY",0);

		// Three emblem tasks, each adding the venue's emblemBonus to BONUS_KEY and one emblem. The
		// first needs happy customers to reach the target set in ResetGame.
		if(dayData.IntForKey("CUSTOMERS_HAPPY_KEY") >= dayData.IntForKey("TARGET_CUSTOMERS"))
		{
			dayData.AddFloatForKey("BONUS_KEY",venueList.GetCurrentVenue().emblemBonus);
			dayData.SetIntForKey("DAILY_TASK_1",1);
			dayData.AddIntForKey("EMBLEMS_EARNED_KEY",1);
		}

		// Every happy customer must have tipped and none left angry; a day with no happy and no
		// angry customers also meets this.
		if(dayData.IntForKey("CUSTOMERS_LEFT_TIP_KEY") == dayData.IntForKey("CUSTOMERS_HAPPY_KEY") && dayData.IntForKey("CUSTOMERS_ANGRY_KEY") == 0)
		{
			dayData.AddFloatForKey("BONUS_KEY",venueList.GetCurrentVenue().emblemBonus);
			dayData.SetIntForKey("DAILY_TASK_2",1);
			dayData.AddIntForKey("EMBLEMS_EARNED_KEY",1);
		}

		// Nothing may be wasted and goods sold must exceed half the finished customers, with
		// integer division: for 5 finished, 5/2 = 2, so 3 goods are needed.
		if(dayData.IntForKey("GOODS_WASTED") == 0 && dayData.IntForKey("GOODS_SOLD") > ((dayData.IntForKey("CUSTOMERS_HAPPY_KEY")+dayData.IntForKey("CUSTOMERS_ANGRY_KEY"))/2))
		{
			dayData.AddFloatForKey("BONUS_KEY",venueList.GetCurrentVenue().emblemBonus);
			dayData.SetIntForKey("DAILY_TASK_3",1);
			dayData.AddIntForKey("EMBLEMS_EARNED_KEY",1);
		}


		//CALCULATE TOTAL EARNINGS
		float earnings = dayData.FloatForKey("EARNINGS_KEY");
		float tips = dayData.FloatForKey("TIPS_KEY");
		float bonus = dayData.FloatForKey("BONUS_KEY");

		// Whole-coin copy of tips for display.
		dayData.SetIntForKey("TIPS_KEY_INT",(int)dayData.FloatForKey("TIPS_KEY"));

		float boost = 0f;

		// While the venue has boosts left, one is used and the day's take is doubled: earnings
		// 100, tips 20 and bonus 50 give a boost of 170 and a total of 340. A negative sum, from
		// spending more than was earned, gives a boost of 0.
		if(PlayerData.Instance.LevelForKey("VENUE" + currentVenue + "_BOOSTS_LEFT") > 0)
		{
			boost = earnings + tips + bonus;

			if(boost < 0f)
			{
				boost = 0f;
			}

			dayData.SetFloatForKey("BOOST_KEY",boost);
			PlayerData.Instance.IncrementKey("VENUE" + currentVenue + "_BOOSTS_LEFT",-1);
		}

		float totalEarnings = earnings + tips + bonus + boost;

		dayData.SetIntForKey("TOTAL_EARNINGS", (int)totalEarnings);

		//ADD TO LEDGER
		dayData.AddFloatForKey("PREV_BALANCE_KEY",PlayerData.Instance.CurrentCoins);
		PlayerData.Instance.SetFloatValue("PREVIOUS_DAY_COINS",PlayerData.Instance.CurrentCoins);
		PlayerData.Instance.SetKeyValue("ANIMATE_PREVIOUS_DAY_COINS",1);

		PlayerData.Instance.EarnCoins(totalEarnings);
		dayData.AddFloatForKey("BALANCE_KEY",PlayerData.Instance.CurrentCoins);

		dayData.SetIntForKey("DAY_COMPLETE_KEY",1); //SET TO 1 IF COMPLETE

		dayData.SetIntForKey("DAY_COMPLETE_KEY_VENUE" + currentVenue ,1);

		//RECORD DAYTIME
		float time = Time.time - dayStartTime;
		dayData.AddFloatForKey("DAY_TIME_KEY",time);

		//RECORD PREVIOUS DATA
		PlayerData.Instance.IncrementKey("VENUE" + currentVenue + "_CUSTOMERS", finishedOrders);
		PlayerData.Instance.IncrementKey("VENUE" + currentVenue + "_EARNINGS", (int)totalEarnings);
		// Satisfaction is truncated to an int before it is added to the venue total.
		PlayerData.Instance.IncrementKey("VENUE" + currentVenue + "_SATISFACTION", (int)satisfactionOnDay);

		// Daily history strings are appended both globally and per venue.
		PlayerData.Instance.AppendUpgradeString("STATS_DAILY_COINS",(totalEarnings) + "");
		PlayerData.Instance.AppendUpgradeString("STATS_DAILY_CUSTOMERS",(satisfied) + "");
		PlayerData.Instance.AppendUpgradeString("STATS_DAILY_GOODS",(goodsServed) + "");
		PlayerData.Instance.AppendUpgradeString("VENUE" + currentVenue + "_STATS_DAILY_COINS",(totalEarnings) + "");
		PlayerData.Instance.AppendUpgradeString("VENUE" + currentVenue + "_STATS_DAILY_CUSTOMERS",(satisfied) + "");
		PlayerData.Instance.AppendUpgradeString("VENUE" + currentVenue + "_STATS_DAILY_GOODS",(goodsServed) + "");

		//COLLECT FOR UPLOAD
		StatsTracker.AddToStats(dayData);
		StatsTracker.TrackVenueGoals(dayData, venueList.GetCurrentVenue().venueGoals);

		// Daily-goal tracking runs only when a goal key is set.
		if(PlayerData.Instance.GetStringValueForKey("DAILY_GOAL_KEY") != string.Empty)
		{
			StatsTracker.TrackDailyGoals(dayData, dailyTaskList.GetDailyTaskForKey(PlayerData.Instance.GetStringValueForKey("DAILY_GOAL_KEY")));
		}
		
		StatsTracker.ReportAchievements(achievementsList.GetAchievementsList());
		StatsTracker.ReportLeaderboards(leaderboardsList.GetLeaderboardForIndex(currentVenue), dayData.IntForKey("TOTAL_EARNINGS"));
		StatsTracker.ReportEvents(googleEventsList.GetEventsList(),dayData);

		didUnlock = unlocks.CheckUnlocks();

		//SAVE USER DEFAULT DATA
		DispenserManager dm = (DispenserManager)FindObjectOfType(typeof(DispenserManager));
		dm.SaveFills();
		AddOnManager am = (AddOnManager)FindObjectOfType(typeof(AddOnManager));
		am.SaveAddons();
		BoosterManager bm = (BoosterManager)FindObjectOfType(typeof(BoosterManager));
		bm.SaveBoosters();

		//SHOW AD
		int showAdPlaycount = PlayerData.Instance.LevelForKey("SHOW_LEVEL_AD");
		// The ad counter counts down once per finished day, and once more in WillExit; at 0 the
		// interstitial is requested and the count starts again.
		showAdPlaycount -= 1;
		// With a stored 2, the first day end stores 1 and the second reaches 0, requests the
		// interstitial and stores 2 again.
		if (showAdPlaycount <= 0) {
			AdManager.RequestInterstitial("LevelEnd");
			showAdPlaycount = 2;
		}
		PlayerData.Instance.SetKeyValue("SHOW_LEVEL_AD",showAdPlaycount);

		// Saved last, so everything written above is persisted together.
		PlayerManager.Instance.Save();
	}

	/// <summary>
	/// Increments "VENUE{n}_DAYS" for the active venue; ResetGame reads the day count through
	/// PlayerData.
	/// </summary>
	public void IncreaseDaysPlayedForCurrentVenue()
	{
		string venueKey = "VENUE" + PlayerData.Instance.LevelForKey("VENUE_ACTIVE") + "_DAYS";
		PlayerData.Instance.IncrementKey(venueKey);
	}
	#endregion
	#region Frame controls
	public void FrameDidFocus(Frame frame)
	{
	}

	public void FrameDidUnfocus(Frame frame)
	{
	}

	public void FrameDidShow(Frame frame)
	{
	}

	/// <summary>
	/// Frame identifiers drive the sequence: hiding the pregame starts the intro, and hiding the
	/// game frame starts the post-game.
	/// </summary>
	public void FrameDidHide(Frame frame)
	{
		if(frame.Identifier == "GAMEFRAME")
		{
			StartPostGame();
		}
		else if(frame.Identifier == "PREGAMEFRAME")
		{
			StartIntro();
		}
	}

	/// <summary>
	/// Gives the eval and pregame frames the current dayData before they appear.
	/// </summary>
	public void FrameWillShow(Frame frame)
	{
		if(frame.Identifier == "EVALFRAME")
		{
			EvalFrame evalFrame = frame as EvalFrame;
			evalFrame.SetData(dayData);
		}
		else if(frame.Identifier == "PREGAMEFRAME")
		{
			PregameFrame pregameFrame = frame as PregameFrame;
			pregameFrame.SetData(dayData);
		}
	}

	public void FrameWillHide(Frame frame)
	{
	}
	#endregion
	#region Player data tracking
	/// <summary>
	/// The running earnings and tips feed the in-game coin display and the end-of-day total.
	/// </summary>
	public void Earn(float earnings, float tip)
	{
		Debug.Log("EARNED: (" + earnings + "," + tip + ")");
		dayData.AddFloatForKey("EARNINGS_KEY",earnings);
		dayData.AddFloatForKey("TIPS_KEY",tip);
		UpdateCoinDisplay();
	}

	/// <summary>
	/// Spending lowers only earnings, so EARNINGS_KEY can go negative.
	/// </summary>
	public void Spend(float value)
	{
		dayData.SubtractFloatForKey("EARNINGS_KEY",value);
		UpdateCoinDisplay();
	}

	/// <summary>
	/// Angry customers still add their satisfaction, so they count in the day's average.
	/// </summary>
	public void CustomerLeft(string race, float satisfactionLevel)
	{
		dayData.AddIntForKey("CUSTOMERS_ANGRY_KEY",1);
		dayData.AddFloatForKey("CUSTOMERS_SATISFACTION_KEY",satisfactionLevel);
		dayData.AddIntForKey(race.ToUpper() + "_ANGRY_KEY",1);
	}

	public void CustomerMissed()
	{
		dayData.AddIntForKey("CUSTOMERS_MISSED_KEY",1);
	}

	public void CustomerLeftHappy(string race, float satisfactionLevel, float serveTime)
	{
		dayData.AddIntForKey("CUSTOMERS_HAPPY_KEY",1);
		dayData.AddFloatForKey("CUSTOMERS_SATISFACTION_KEY",satisfactionLevel);

		// A happy customer counts as tipping at satisfaction 3 or more, which the second emblem
		// task checks.
		if(satisfactionLevel >= 3f)
		{
			dayData.AddIntForKey("CUSTOMERS_LEFT_TIP_KEY",1);
		}

		dayData.AddIntForKey(race.ToUpper() + "_SERVED_KEY",1);
		dayData.AddFloatForKey(race.ToUpper() + "_TOTAL_SATISFACTION_KEY",satisfactionLevel);

		// Keeps the fastest serve time, with 0 meaning unset: the first serve of 12 is stored, 8
		// replaces it, 15 does not.
		if(dayData.FloatForKey("SERVE_TIME_KEY") > serveTime || dayData.FloatForKey("SERVE_TIME_KEY") == 0f)
		{
			dayData.SetFloatForKey("SERVE_TIME_KEY",serveTime);
		}

		int happyCustomers = dayData.IntForKey("CUSTOMERS_HAPPY_KEY");

		// The event carries the running count of happy customers.
		Singleton<EventManager>.Instance.TriggerEvent(new CustomerServeEvent(happyCustomers));
	}

	public void DrinkWasServed(CupData cupData)
	{
		dayData.AddIntForKey("DRINKS_SERVED_KEY",1);
		dayData.AddIntForKey("LAYER" + ((int)cupData.cupSize) + "_POTIONS_SOLD_KEY",1);

		foreach(Fill fill in cupData.fills)
		{
			dayData.AddIntForKey("MIX" + fill.GetComplexity() + "_SOLD_KEY",1);
			dayData.AddIntForKey("COLOR" + fill.FillValue + "_SOLD_KEY",1);

			// A fill value is read as a bitmask of five base colours: a FillValue of 5 has bits 1
			// and 4 set, so COLOR1 and COLOR3 component counters rise.
			short[] bitFields = {1,2,4,8,16};
			for(int i = 0; i < bitFields.Length; i++)
			{
				if((fill.FillValue & bitFields[i]) == bitFields[i])
				{
					dayData.AddIntForKey("COLOR" + (i+1) + "_COMPONENT_SOLD_KEY",1);
				}
			}
		}

		foreach(AddOnData addOn in cupData.addOns)
		{
			// Add-on indices 0 to 2 count as condiments 1 to 3; index 3 and up count as garnishes
			// from 1, so index 3 becomes GARNISH1.
			if(addOn.index < 3) //Condiment
			{
				dayData.AddIntForKey("CONDIMENT" + (addOn.index+1) + "_SOLD_KEY",1);
				dayData.AddIntForKey("CONDIMENT_SOLD_KEY",1);
			}
			else //Garnish
			{
				dayData.AddIntForKey("GARNISH" + (addOn.index-2) + "_SOLD_KEY",1);
				dayData.AddIntForKey("GARNISH_SOLD_KEY",1);
			}
		}

		foreach(RuneData r in cupData.runes)
		{
			dayData.AddIntForKey("RUNE" + (r.Index+1) + "_SOLD_KEY",1);
		}
	}

	public void DrinkWasWasted()
	{
		dayData.AddIntForKey("DRINKS_WASTED_KEY",1);
	}

	public void SnackWasServed(SnackData snackData)
	{
		dayData.AddIntForKey("SNACKS_SERVED_KEY",1);
		dayData.AddIntForKey(snackData.key.ToUpper() + "_SOLD_KEY",1);
	}

	public void BoosterWasServed(BoosterData boosterData, string race)
	{
		dayData.AddIntForKey("BOOSTER" + (boosterData.index+1) + "_SOLD_KEY",1);
		dayData.AddIntForKey("BOOSTER" + (boosterData.index+1) + "_TO_" + race.ToUpper() + "_SOLD_KEY",1);
	}

	/// <summary>
	/// Turns the zero-based dispenser index into a one-based key: index 0 updates
	/// DISPENSER1_USED_KEY.
	/// </summary>
	public void DispenserWasUsed(int index)
	{
		int dataIndex = index + 1;
		dayData.AddIntForKey("DISPENSER" + dataIndex + "_USED_KEY",1);
	}

	void UpdateTimeDisplay()
	{
		//UI not available
		if(EventManager.Instance != null)
		{
			// Remaining time as a fraction: with maxTime 120 and runningTime 30, (120 - 30) / 120
			// = 0.75.
			float remainingTime = (maxTime-runningTime)*timeMult;
			EventManager.Instance.TriggerEvent(new TimeChangeEvent(remainingTime));
		}
	}

	void UpdateCoinDisplay()
	{
		//UI not available
		if(EventManager.Instance != null)
		{
			// Shows earnings plus tips only; the bonus and boost are added at evaluation.
			float earnings = dayData.FloatForKey("EARNINGS_KEY") + dayData.FloatForKey("TIPS_KEY");
			EventManager.Instance.TriggerEvent(new CoinChangeEvent(earnings));
		}
	}

	/// <summary>
	/// Lowers the ad counter by one and saves at once, so leaving brings the next day-end
	/// interstitial closer.
	/// </summary>
	public void WillExit()
	{
		int showAd = PlayerData.Instance.LevelForKey("SHOW_LEVEL_AD") - 1;
		PlayerData.Instance.SetKeyValue("SHOW_LEVEL_AD",showAd);
		PlayerManager.Instance.Save();
	}

	/// <summary>
	/// After an unlock the Game scene is reloaded; otherwise the day is reset in place. On the
	/// first load didUnlock is false, so ResetGame runs.
	/// </summary>
	public void PlayNextDay()
	{
		if(didUnlock)
		{
			didUnlock = false;
			PPFrameManager.Instance.NavigateToScene("Game");
		}
		else
		{
			ResetGame();
		}

		didUnlock = false;
	}

	void ResetGame()
	{
		dayData = new DataTable();
		dayData.SetStringForKey("LEVEL_NAME_KEY",venueList.GetCurrentVenue().key);
		// When the venue's stored day count ends in 9 (9, 19, ...), the target is one happy
		// customer. Otherwise it is the base duration divided by the average arrival rate and
		// rounded down: 120 / 8 gives 15.
		if(PlayerData.Instance.GetDaysForCurrentVenue() % 10 == 9)
		{
			dayData.SetIntForKey("TARGET_CUSTOMERS", 1);
		}
		else
		{
			dayData.SetIntForKey("TARGET_CUSTOMERS", Mathf.FloorToInt(GetBaseDayDuration() / GetAverageArrivalRate()));
		}

		StartPregame();
	}
	#endregion
	#region Scene event
	/// <summary>
	/// Stops the background music while loading finishes; IntroRoutine starts it again.
	/// </summary>
	public void OnFinishStart(LoadingFinishStart finishEvent)
	{
		hasTutorial = Singleton<TutorialManager>.Instance.HasCurrentDay();

		Debug.Log("DID FINISH Start!");
		UpgradeManager.Instance.Load();

		Singleton<BGMPlayer>.Instance.bgmSource.Stop();
	}

	/// <summary>
	/// Extra bundles that AssetsToLoad lists after the venue background.
	/// </summary>
	[SerializeField] List<string> assetBundlesToLoad;

	public void OnFinishLoad(LoadingFinishEnd finishEvent)
	{
		Debug.Log("DID FINISH LOADING!");
		PlayNextDay();
	}

	/// <summary>
	/// Clears the frame callback only if it still points here, so a delegate registered by another
	/// object is kept, and removes the four listeners added in Initialize.
	/// </summary>
	public void WillLeaveScene(ExitSceneEvent exitEvent)
	{
		if(PPFrameManager.Instance.callback == this)
		{
			PPFrameManager.Instance.callback = null;
		}

		EventManager.Instance.RemoveListener<LoadingFinishEnd>(this.OnFinishLoad);
		EventManager.Instance.RemoveListener<LoadingFinishStart>(this.OnFinishStart);

		EventManager.Instance.RemoveListener<TutorialActionEvent>(TutorialEventReceived);
		EventManager.Instance.RemoveListener<TutorialPhaseChange>(TutorialStateChangeEvent);
	}
	#endregion
	#region Tutorial SDK
	/// <summary>
	/// Registers this object as PPFrameManager's callback so frame events reach the handlers above.
	/// </summary>
	public void Start()
	{
		if(PPFrameManager.Instance.callback != this)
		{
			PPFrameManager.Instance.callback = this;
		}
	}

	/// <summary>
	/// timeScale saved by PauseGame for the next resume.
	/// </summary>
	float lastSpeed;

	/// <summary>
	/// Pauses or resumes only the day timer and leaves timeScale alone; timeTask must already
	/// exist, so this needs StartGame to have run.
	/// </summary>
	void StopTime(bool shouldStop)
	{
		timeActive = !shouldStop;
		if(timeActive)
		{
			timeTask.StartOrResume();
		}
		else
		{
			timeTask.Pause();
		}
	}

	public void TutorialEventReceived(TutorialActionEvent tutorialEvent)
	{
		// A missing or unparseable "IsPaused" value parses as false and resumes the timer.
		if(tutorialEvent.eventKey == "PauseTimeAction")
		{
			string isPaused = tutorialEvent.table.GetValueForKey("IsPaused");
			bool shouldPause = false;
			bool.TryParse(isPaused,out shouldPause);

			StopTime(shouldPause);
		}
		else if(tutorialEvent.eventKey == "ActivateTouchAction")
		{
			// Turns touch on or off, clears the touch categories, then enables the value of every
			// other table entry as a category: IsActive=true plus one entry with value X leaves
			// touch on with only category X enabled.
			string isActive = tutorialEvent.table.GetValueForKey("IsActive");
			bool shouldActivate = false;
			bool.TryParse(isActive,out shouldActivate);

			TouchManager.SetTouchEnabled(shouldActivate);

			ActionSearchTable ast = tutorialEvent.table;
			TouchManager.ClearCategories();

			if(ast.Count > 0)
			{
				foreach(ActionKeyPair action in ast)
				{
					if(action.key != "IsActive")
					{
						TouchManager.AddEnabledCategory(action.value);
					}
				}
			}
		}
	}

	public void TutorialStateChangeEvent(TutorialPhaseChange tutorialEvent)
	{
		// Only the Ended state clears hasTutorial; other phase changes leave it as it is.
		if(tutorialEvent.state == TutorialPhase.Ended)
		{
			hasTutorial = false;
		}
	}
	#endregion
}
