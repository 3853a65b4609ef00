/*
 * Navigates the UI by frames: each Show method instantiates a frame prefab, pushes its Frame
 * through the inherited Show or ShowOnTop, then configures the frame's own component. A scene
 * change runs as one coroutine: raise ExitSceneEvent, play the loading screen intro, purge assets,
 * load the scene, then start every FrameLoader found in it and wait for each to call back before
 * hiding the loading screen. Loading-screen callbacks flip showLoadingDone and raise
 * LoadingFinishStart and LoadingFinishEnd, which other components listen for. Update maps the
 * Escape key to back, exit or pause depending on the active scene.
 */
using Lanretor;
using Lanretor.AssetLoader;
using Lanretor.UI;
using TalnoRa.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PPFrameManager : FrameManager {
	
	/// <summary>
	/// Single shared instance; set by the first Awake and never cleared here.
	/// </summary>
	private static PPFrameManager s_instance;

	public static PPFrameManager Instance {
		get {
			return s_instance;
		}
		private set {
			s_instance = value;
		}
	}

    public delegate void DidFinishTransition();
    public event DidFinishTransition OnTransitionDone;

    public delegate void WillShowVenue();
    public event WillShowVenue OnShowVenue;

    /// <summary>
    /// True from the start of LoadNextScene until one second after every FrameLoader has reported
    /// back; PushFrame reads it in OnEnable to decide whether to wait for LoadingFinishEnd.
    /// </summary>
    private bool _isLoading = false;
    [SerializeField]
    private LoadingScreen loader;
    public GameObject venueFramePrefab;
    public GameObject shopFramePrefab;
    public GameObject inAppFramePrefab;
    public GameObject offersFramePrefab;
	public GameObject statsFramePrefab;
    public GameObject achievementsFramePrefab;
	public GameObject optionsFramePrefab;
	public GameObject dailyRewardFramePrefab;
	public GameObject dailyRewardCompleteFramePrefab;
	public GameObject facebookFramePrefab;
	public GameObject watchAdPrefab;
	public GameObject reviewPrefab;
	public GameObject removeAdsPrefab;
	public GameObject grantPermissionsPrefab;
    public GameObject questRewardFramePrefab;
    public GameObject pauseFramePrefab;
    public GameObject mapCoinsFramePrefab;
    public GameObject mapUIFramePrefab;
    public GameObject guestUIFramePrefab;
	public GameObject gachaFramePrefab;
    public GameObject exitFramePrefab;
    public GameObject purchasePrefab;
    public GameObject getSavePrefab;

    /// <summary>
    /// Frame name passed to NavigateToScene and kept across the load so components in the next
    /// scene (PushFrame compares it with "VENUE") can choose what to show; null when the
    /// one-argument overload is used.
    /// </summary>
    public string initialFrame;

    /// <summary>
    /// FrameLoaders of the newly loaded scene that have not yet called LoaderDidFinish.
    /// </summary>
    private List<FrameLoader> onGoingLoaders;
    /// <summary>
    /// Cleared by ShowLoading and set by DidFinishIntroAnimation; LoadNextScene polls it each frame
    /// to wait for the loading screen's intro.
    /// </summary>
    private bool showLoadingDone;
	
	/// <summary>
	/// A second manager destroys its own GameObject, so the first one stays as Instance; Initialize
	/// runs only for the instance that is kept.
	/// </summary>
	void Awake() {
		if (Instance != null) {
			Destroy(this.gameObject);
		}
		
		else {
			Initialize();
			Instance = this;
		}
	}
	
	void Initialize() {
	}
	
	public bool IsLoading {
		get {
			return _isLoading;
		}
	}

    /// <summary>
    /// The callback runs when the loader's show finishes; LoadNextScene passes
    /// DidFinishIntroAnimation. The GameObject is activated here because DidFinishExitAnimation
    /// deactivates it after each load.
    /// </summary>
    public void ShowLoading(Action callback) {
        showLoadingDone = false;

        this.loader.gameObject.SetActive(true);
        this.loader.Show(callback);
    }

    /// <summary>
    /// Raises LoadingFinishStart before the hide animation; during scene loads the callback is
    /// DidFinishExitAnimation, which deactivates the loader and raises LoadingFinishEnd.
    /// </summary>
    public void HideLoading(Action callback) {
        EventManager.Instance.TriggerEvent(new LoadingFinishStart());
        this.loader.Hide(callback);
    }

    /// <summary>
    /// The Show methods share these steps: instantiate the prefab, push its Frame, then configure
    /// the prefab-specific component, so the prefab must carry both components.
    /// </summary>
    public void ShowVenue(int index) {
        GameObject frameObject = GameObject.Instantiate(venueFramePrefab);
        Frame frame = frameObject.GetComponent<Frame>();
        this.Show(frame, true);

        VenueFrame venueFrame = frameObject.GetComponent<VenueFrame>();
        venueFrame.SetVenue(index);
    }

    public void ShowShop(ShopItemCategory category, int index) {
        GameObject frameObject = GameObject.Instantiate(shopFramePrefab);
        Frame frame = frameObject.GetComponent<Frame>();
        this.Show(frame, true);

        ShopFrame shopFrame = frameObject.GetComponent<ShopFrame>();
        shopFrame.SetCategory(category, index);
    }

    public void ShowInAppCoins() {
        GameObject frameObject = GameObject.Instantiate(inAppFramePrefab);
        Frame frame = frameObject.GetComponent<Frame>();
        // Both in-app frames share one prefab; subId tells the coins and gems instances apart.
        frame.subId = "INAPPFRAMECOINS";
        this.Show(frame, true);

        InAppFrame inAppFrame = frameObject.GetComponent<InAppFrame>();
        inAppFrame.SetInAppType("coins");
    }

    public void ShowInAppGems() {
        GameObject frameObject = GameObject.Instantiate(inAppFramePrefab);
        Frame frame = frameObject.GetComponent<Frame>();
        frame.subId = "INAPPFRAMEGEMS";
        this.Show(frame, true);

        InAppFrame inAppFrame = frameObject.GetComponent<InAppFrame>();
        inAppFrame.SetInAppType("gems");
    }

    public void ShowOffers(InAppType type) {
        GameObject frameObject = GameObject.Instantiate(offersFramePrefab);
        Frame frame = frameObject.GetComponent<Frame>();
        frame.subId = "OFFERSFRAME";
        this.Show(frame, true);

        OffersFrame offersFrame = frameObject.GetComponent<OffersFrame>();
        offersFrame.SetOffersType(type);
    }

    /// <summary>
    /// Defaults to the player's current venue.
    /// </summary>
    public void ShowStats() {
        ShowStats(PlayerData.Instance.GetCurrentVenue());
    }

    public void ShowStats(int index) {
        GameObject frameObject = GameObject.Instantiate(statsFramePrefab);
        Frame frame = frameObject.GetComponent<Frame>();
        this.Show(frame, true);

        StatsFrame statsFrame = frameObject.GetComponent<StatsFrame>();
        statsFrame.SetVenueShown(index);
    }

    public void ShowAchievements() {
        GameObject frameObject = GameObject.Instantiate(achievementsFramePrefab);
        Frame frame = frameObject.GetComponent<Frame>();
        this.Show(frame, true);
    }
	
	public void ShowOptions(bool hideMainMenuButton = false) {
		GameObject frameObject = GameObject.Instantiate(optionsFramePrefab);
		Frame frame = frameObject.GetComponent<Frame>();
		// The prefab's Frame component must be an OptionsFrame here; the menu button is hidden
		// before the frame is pushed.
		if (hideMainMenuButton) {
			OptionsFrame optionsFrame = frame as OptionsFrame;
			optionsFrame.HideMainMenu();
		}
		this.Show(frame, true);
	}
	
	public void ShowDailyReward() {
		GameObject frameObject = GameObject.Instantiate(dailyRewardFramePrefab);
		Frame frame = frameObject.GetComponent<Frame>();
		this.Show(frame, true);
	}

	public void ShowDailyRewardComplete() {
		GameObject frameObject = GameObject.Instantiate(dailyRewardCompleteFramePrefab);
		Frame frame = frameObject.GetComponent<Frame>();
		this.Show(frame, true);
	}
	
	public void ShowFacebook() {
		GameObject frameObject = GameObject.Instantiate(facebookFramePrefab);
		Frame frame = frameObject.GetComponent<Frame>();
		this.Show(frame, true);
	}
	
	public void ShowWatchAd(int index) {
		GameObject frameObject = GameObject.Instantiate(watchAdPrefab);
		Frame frame = frameObject.GetComponent<Frame>();
		this.Show(frame, true);
		WatchAdFrame watchAdFrame = frameObject.GetComponent<WatchAdFrame>();
        watchAdFrame.SetVenueToBoost(index);
    }
		
	public void ShowReview() {
		GameObject frameObject = GameObject.Instantiate(reviewPrefab);
		Frame frame = frameObject.GetComponent<Frame>();
		this.Show(frame, true);
	}
	
	public void ShowRemoveAds() {
		GameObject frameObject = GameObject.Instantiate(removeAdsPrefab);
		Frame frame = frameObject.GetComponent<Frame>();
		this.Show(frame, true);
	}
	
	public void ShowGrantPermissions() {
		GameObject frameObject = GameObject.Instantiate(grantPermissionsPrefab);
		Frame frame = frameObject.GetComponent<Frame>();
		this.Show(frame, true);
	}

    public void ShowGoogleQuestReward(string reward) {
        GameObject frameObject = Instantiate(questRewardFramePrefab);
        Frame frame = frameObject.GetComponent<Frame>();
        this.Show(frame, true);

        GoogleQuestRewardFrame rewardFrame = frameObject.GetComponent<GoogleQuestRewardFrame>();
        rewardFrame.SetRewardText(reward);
    }

    public void ShowPause() {
        // Pressing pause while a PauseFrame exists closes it through its back handler instead of
        // stacking a second one, so repeated calls toggle the pause menu.
        PauseFrame checkFrame = (PauseFrame)FindObjectOfType(typeof(PauseFrame));
        if (checkFrame != null) {
            checkFrame.DidPressBack();
            return;
        }

        GameObject frameObject = Instantiate(pauseFramePrefab);
        Frame frame = frameObject.GetComponent<Frame>();
        this.Show(frame, true);
    }

    public void ShowMapCoins() {
        GameObject frameObject = Instantiate(mapCoinsFramePrefab);
        Frame frame = frameObject.GetComponent<Frame>();
        this.Show(frame, true);
    }

    public void ShowMapUI() {
        GameObject frameObject = Instantiate(mapUIFramePrefab);
        Frame frame = frameObject.GetComponent<Frame>();
        this.Show(frame, true);
    }

    public void ShowGuestUI() {
        GameObject frameObject = Instantiate(guestUIFramePrefab);
        Frame frame = frameObject.GetComponent<Frame>();
        this.Show(frame, true);
    }
	
	/// <summary>
	/// Gacha, purchase results and the save prompt go through ShowOnTop rather than Show.
	/// </summary>
	public void ShowGachaUI() {
		GameObject frameObject = Instantiate(gachaFramePrefab);
		Frame frame = frameObject.GetComponent<Frame>();
		this.ShowOnTop(frame, true);
	}

    public void ShowExit() {
        // Same toggle as ShowPause: a second request closes the existing exit frame.
        ExitFrame checkFrame = (ExitFrame)FindObjectOfType(typeof(ExitFrame));
        if (checkFrame != null) {
            checkFrame.DidPressBack();
            return;
        }

        // Clears shouldHide on the frame currently on top before pushing the exit frame.
        Instance.CurrentFrame.shouldHide = false;
        GameObject frameObject = Instantiate(exitFramePrefab);
        Frame frame = frameObject.GetComponent<Frame>();
        this.Show(frame, true);
    }

    public void ShowPurchaseSuccess(string productId, InAppType type, int quantity) {
        GameObject frameObject = Instantiate(purchasePrefab);
        Frame frame = frameObject.GetComponent<Frame>();
        this.ShowOnTop(frame, true);

        PurchaseFrame purchaseFrame = frameObject.GetComponent<PurchaseFrame>();
        purchaseFrame.PurchaseSuccess(productId, type, quantity);
    }

    public void ShowPurchaseError(string failureReason) {
        GameObject frameObject = Instantiate(purchasePrefab);
        Frame frame = frameObject.GetComponent<Frame>();
        this.ShowOnTop(frame, true);

        PurchaseFrame purchaseFrame = frameObject.GetComponent<PurchaseFrame>();
        purchaseFrame.PurchaseError(failureReason);
    }

    public void ShowGetSave() {
        GameObject frameObject = Instantiate(getSavePrefab);
        Frame frame = frameObject.GetComponent<Frame>();
        this.ShowOnTop(frame, true);
    }

    public void NavigateToScene(string target) {
        StartCoroutine(LoadNextScene(target, null));
    }

    public void NavigateToScene(string target, string frame) {
        StartCoroutine(LoadNextScene(target, frame));
    }

	private IEnumerator LoadNextScene(string nextScene, string frame) {

        if(EventManager.Instance != null) { 
            EventManager.Instance.TriggerEvent(new ExitSceneEvent());
        }


        // Loading state and target frame are recorded before the intro starts, so IsLoading is
        // already true for components enabled during the transition.
        this._isLoading = true;
        this.initialFrame = frame;

        this.ShowLoading(DidFinishIntroAnimation);

        // Polls once per frame, so the scene swap starts only after the loading screen's show
        // callback has run.
        while (!showLoadingDone) {
            yield return null;
        }

        // The asset purge finishes before the scene load starts.
        if(AssetLoader.Instance != null) {
            yield return StartCoroutine(AssetLoader.Instance.Purge());
        }

        Debug.Log("START LOADING");


        AsyncOperation operation = SceneManager.LoadSceneAsync(nextScene);
		while (!operation.isDone) {
			yield return null;
		}
		// Frames from the previous scene are hidden while the blur is left as it is.
		this.HideAll(shouldHideBlur: false);
        UnityEngine.Object[] objectList = FindObjectsOfType(typeof(FrameLoader));
		this.onGoingLoaders = new List<FrameLoader>();
		foreach (UnityEngine.Object obj in objectList) {
			this.onGoingLoaders.Add((FrameLoader)obj);
		}
		
        if(onGoingLoaders.Count > 0) {
            // A copy is iterated because a loader that calls back at once would have
            // LoaderDidFinish remove it from onGoingLoaders mid-loop, which a foreach over that
            // list would reject with an exception.
            List<FrameLoader> copyList = new List<FrameLoader>(onGoingLoaders);
            foreach (FrameLoader loader in copyList) {
                loader.FrameLoad(this.LoaderDidFinish);
            }
        }
        else {
            // With no loaders in the new scene the finish step starts at once.
            StartCoroutine(DidFinishAllLoaders());
        }

	}

    /// <summary>
    /// Called by each FrameLoader when done; when the last one reports, the list is empty and the
    /// loading screen is hidden. Example: three loaders leave counts 2, 1, 0, and only the third
    /// call starts DidFinishAllLoaders.
    /// </summary>
    private void LoaderDidFinish(FrameLoader loader) {
        if (this.onGoingLoaders.Contains(loader)) {
            this.onGoingLoaders.Remove(loader);
        }

        if (this.onGoingLoaders.Count == 0) {
            StartCoroutine(DidFinishAllLoaders());
        }
    }
	
	/// <summary>
	/// Holds the loading screen one extra second, clears IsLoading, then starts the hide;
	/// LoadingFinishEnd comes only after the exit animation, so IsLoading is already false when its
	/// listeners run.
	/// </summary>
	private IEnumerator DidFinishAllLoaders() {
        Debug.Log("STARTED HIDING");
        yield return new WaitForSeconds(1);
        Debug.Log("STARTED HIDING");
        this._isLoading = false;
        this.HideLoading(DidFinishExitAnimation);
	}

	private void DidFinishIntroAnimation() {
        this.showLoadingDone = true;
    }

    /// <summary>
    /// Exit-animation callback; the LoadingFinishEnd it raises is what PushFrame waits for.
    /// </summary>
    private void DidFinishExitAnimation() {
        this.loader.gameObject.SetActive(false);
        EventManager.Instance.TriggerEvent(new LoadingFinishEnd());
    }
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Escape handling depends on the active scene name; nothing happens when no frame is
		// current.
		if (Input.GetKeyDown(KeyCode.Escape) && CurrentFrame != null) {
            Debug.Log("--------");
            if (SceneManager.GetActiveScene().name == "MainMenu")
            {
                // On the main menu's root frame Escape opens the exit dialog; on any other frame
                // it acts as back.
                if (CurrentFrame.Identifier == "MAINMENUFRAME") {
                    ShowExit();
                }
                else {
                    CurrentFrame.DidPressBack();
                }
            }
            else if (SceneManager.GetActiveScene().name == "MapScene")
            {
                // In the map, Escape is ignored while tutorial data is active.
                if (Bribedex.Singleton<TutorialManager>.Instance.currentData == null) {
                    if (CurrentFrame.Identifier == "MAPFRAME") {
                        ShowExit();
                    }
                    else {
                        CurrentFrame.DidPressBack();
                    }
                }
            }
            else if (SceneManager.GetActiveScene().name == "Game")
            {
                // In the game scene Escape only toggles the pause menu, and only outside
                // tutorials; the current frame's shouldHide is cleared first, and PauseFrame sets
                // it back to true when it closes.
                if (!Bribedex.Singleton<GameManager>.Instance.hasTutorial && Bribedex.Singleton<TutorialManager>.Instance.currentData == null) {
                    CurrentFrame.shouldHide = false;
                    ShowPause();
                }
            }
        }
    }
}
