using UnityEngine;
using System.Collections;
using Bribedex;

/// <summary>
/// Tutorial manager.
/// </summary>
public class TutorialManager : Singleton<TutorialManager> {

    /// <summary>
    /// The current event.
    /// </summary>
    public TutorialCondition currentEvent;

    /// <summary>
    /// The dictionary.
    /// </summary>
    public static Hashtable dictionary;

    /// <summary>
    /// The canvas.
    /// </summary>
    public Canvas Canvas;

    /// <summary>
    /// The marker.
    /// </summary>
    public RectTransform marker;

    /// <summary>
    /// The current data.
    /// </summary>
    public TutorialData currentData;

    [SerializeField]
    private TutorialCollection collection;

    [SerializeField]
    private TutorialEventCollection eventCollection;

    private BoxCollider2D boxCollider;

    void Awake() {
        // Initialize only runs on the instance the singleton reports; duplicates destroy
        // themselves.
        if(TutorialManager.Instance != null) {
            if(TutorialManager.Instance == this) {                
                //This is the instance complete
                Initialize();
            }else{
                //If theres already another an instance destroy this
                GameObject.Destroy(this.gameObject);
            }
        }
    }

    /// <summary>
    /// Sets the string value.
    /// </summary>
    /// <param name="key">Key.</param>
    /// <param name="value">Value.</param>
    public static void SetStringValue(string key, string value) {
        // Throws a null reference if called before Initialize has created the table.
        dictionary[key] = value;
    }

    /// <summary>
    /// Gets the string for key.
    /// </summary>
    /// <returns>The string for key.</returns>
    /// <param name="key">Key.</param>
    public static string GetStringForKey(string key) {
        if(dictionary.ContainsKey(key)) {
            return(string) dictionary[key];
        }
        return null;
    }

    /// <summary>
    /// Initialize this instance.
    /// </summary>
    private void Initialize() {
        // Every new initialization replaces the static table, so stored values do not survive it.
        dictionary = new Hashtable();
        boxCollider = this.GetComponent<BoxCollider2D>();
        this.DisableTap();
        Canvas = this.GetComponent<Canvas>();
        // Camera.main can change between scenes, so it is assigned again in OnFinishStart.
        Canvas.worldCamera = Camera.main;
        EventManager.Instance.AddListener<LoadingFinishStart>(OnFinishStart);
    }

    void OnDisable() {
        
        if(EventManager.Instance != null){
            EventManager.Instance.RemoveListener<LoadingFinishStart>(OnFinishStart);
        }
    }

    /// <summary>
    /// Load the specified data.
    /// </summary>
    /// <param name="data">Data.</param>
    private void LoadData(TutorialData data) {
        currentData = data;
    }

    /// <summary>
    /// Raises the finish start event.
    /// </summary>
    /// <param name="finishStart">Finish start.</param>
    public void OnFinishStart(LoadingFinishStart finishStart) {
        Canvas.worldCamera = Camera.main;
    }

    /// <summary>
    /// Determines whether this instance has current day.
    /// </summary>
    /// <returns><c>true</c> if this instance has current day; otherwise, <c>false</c>.</returns>
    public bool HasCurrentDay() {
        // Keys are built as "VENUE{venue}_DAY{days}_START"; venue 2 on day 3 gives
        // "VENUE2_DAY3_START".
        string eventKey = "VENUE" + PlayerData.Instance.GetCurrentVenue() + "_DAY" + PlayerData.Instance.GetDaysForCurrentVenue() + "_START";
        TutorialInstanceCondition condition = collection.EventIsPossible(eventKey);
        return condition != null;
    }

    /// <summary>
    /// Load the current day.
    /// </summary>
    public void LoadCurrentDay() {
        bool didLoad = false;
        string eventKey = "VENUE" + PlayerData.Instance.GetCurrentVenue() + "_DAY" + PlayerData.Instance.GetDaysForCurrentVenue() + "_START";
        TutorialInstanceCondition condition = collection.EventIsPossible(eventKey);

        if(condition != null) {
            currentEvent = condition;
            this.LoadData(condition.data);
            this.StartTutorial();
            didLoad = true;
        }
    }

    /// <summary>
    /// Loads the end day.
    /// </summary>
    public void LoadEndDay() {
        bool didLoad = false;
        string eventKey = "VENUE" + PlayerData.Instance.GetCurrentVenue() + "_DAY" + PlayerData.Instance.GetDaysForCurrentVenue() + "_END";
        TutorialInstanceCondition condition = collection.EventIsPossible(eventKey);
        
        if(condition != null) {
            currentEvent = condition;
            this.LoadData(condition.data);
            this.StartTutorial();
            didLoad = true;
        }
    }

    public void LoadEnterShop() {
        // Cleared first so a stale event is not left in place when nothing loads.
        currentEvent = null;
        bool didLoad = false;
        string eventKey = "VENUE" + PlayerData.Instance.GetCurrentVenue() + "_DAY" + PlayerData.Instance.GetDaysForCurrentVenue() + "_SHOPENTER";
        TutorialInstanceCondition condition = collection.EventIsPossible(eventKey);
        if(condition != null) {
            currentEvent = condition;
            this.LoadData(condition.data);
            this.StartTutorial();
            didLoad = true;
        }
        // A venue-and-day tutorial takes priority; otherwise the next available general event is
        // tried.
        if(!didLoad) {
            TutorialEventCondition eventCondition = eventCollection.NextPossibleEvent();
            if(eventCondition != null) {
                currentEvent = eventCondition;
                this.LoadData(eventCondition.data);
                this.StartTutorial();
                didLoad = true;
            }
        }
    }

    /// <summary>
    /// Mirrors the lookup order of LoadEnterShop without starting anything.
    /// </summary>
    public bool HasShopTutorial() {
        string eventKey = "VENUE" + PlayerData.Instance.GetCurrentVenue() + "_DAY" + PlayerData.Instance.GetDaysForCurrentVenue() + "_SHOPENTER";
        TutorialInstanceCondition condition = collection.EventIsPossible(eventKey);
        if(condition == null) {
            TutorialEventCondition eventCondition = eventCollection.NextPossibleEvent();
            if(eventCondition != null) {
                return true;
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// Raises the mouse up as button event.
    /// </summary>
    public void OnMouseUpAsButton() {
        // A tap on the manager's collider counts as "next"; the collider is only enabled while a
        // tutorial runs or EnableTap is called.
        EventManager.Instance.TriggerEvent(new TutorialConditionEvent("DID_TAP_NEXT"));
    }

    /// <summary>
    /// Starts the tutorial.
    /// </summary>
    public void StartTutorial() {
        // Subscribed here and removed in EndTutorial, so condition events only reach the current
        // tutorial data.
        EventManager.Instance.AddListener<TutorialConditionEvent>(DidReceiveConditionEvent);
        this.GetComponent<BoxCollider2D>().enabled = true;
        currentData.StartTutorial();
    }

    /// <summary>
    /// Ends the tutorial.
    /// </summary>
    public void EndTutorial() {
        EventManager.Instance.RemoveListener<TutorialConditionEvent>(DidReceiveConditionEvent);
        this.GetComponent<BoxCollider2D>().enabled = false;
        // The completion flag is written and saved before the data is cleared, since currentEvent
        // supplies the key.
        PlayerData.Instance.SetKeyValue(currentEvent.completeKey, 1);
        PlayerManager.Instance.Save();
        currentData.EndTutorial();
        currentData = null;
        currentEvent = null;
        // Announced after state is cleared, so listeners see no active tutorial.
        EventManager.Instance.TriggerEvent(new TutorialPhaseChange(TutorialPhase.Ended));
    }

    void OnLateUpdate() {
    }

    /// <summary>
    /// Dids the receive condition event.
    /// </summary>
    /// <param name="conditionEvent">Condition event.</param>
    private void DidReceiveConditionEvent(TutorialConditionEvent conditionEvent) {
        // Guards against events arriving after EndTutorial has cleared the data.
        if(currentData != null) {
            currentData.DidReceiveEvent(conditionEvent.eventKey);
        }
    }

    /// <summary>
    /// Enables the tap.
    /// </summary>
    public void EnableTap() {
        boxCollider.enabled = true;
    }

    /// <summary>
    /// Disables the tap.
    /// </summary>
    public void DisableTap() {
        boxCollider.enabled = false;
    }
}

/// <summary>
/// Tutorial phase change.
/// </summary>
public class TutorialPhaseChange : GameEvent {
    public TutorialPhase state;

    public TutorialPhaseChange(TutorialPhase state) {
        this.state = state;
    }
}
