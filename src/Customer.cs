/*
 * Runs one shop customer from arrival to departure. Once its sprite loads it walks in and, on
 * reaching the wait spot, shows an order bubble, an optional booster bubble and serving cups.
 * Patience then counts down each frame until every order is served or patience runs out, and the
 * customer pays a tip if billed and walks out. Drops from the touch layer arrive through
 * ShouldAllowDrop and DidDrop, and finished cups arrive through DidChangeCupContents; all of these
 * lead into ProcessOrder, which bills the order, lowers remainingOrders and refills patience.
 * SetData must come before MakeOrder or MakeOrderWithPreset, and an order must exist before the
 * walk to the Wait state ends, because ShowOrdersAndCups uses the bubbles and cups they build.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

using Bribedex;

using Lanretor.Touch;

/// <summary>
/// Acts as drop target, walk responder, sprite-load listener, cup-content listener and tip
/// controller for a single customer, so most of its public methods are callbacks driven by those
/// collaborators.
/// </summary>
public class Customer : MonoBehaviour, IDropDelegate, ICustomerSpriteLoad, ICustomerWalk, ICupContentDelegate, ITipDelegate {
    [SerializeField] protected CustomerWalker walker;
    /// <summary>
    /// Receives DidLeaveShop when the exit walk ends and SpaceVacated when the customer's slot is
    /// free again.
    /// </summary>
    public ICustomerDelegate customerDelegate;

    public CustomerData customerData;
    public CustomerSprite customerSprite;
    public GameObject tipPrefab;
    /// <summary>
    /// Slot index handed back to customerDelegate.SpaceVacated when the customer goes.
    /// </summary>
    public int position;
    /// <summary>
    /// Counts down by Time.deltaTime each unpaused frame in PatienceRoutine, so it is measured in
    /// seconds up to customerData.maxPatience.
    /// </summary>
    protected float _patience;
    protected float _boosterPatience;
    /// <summary>
    /// Set once a booster is served, and stops PatienceRoutine from draining patience after that.
    /// </summary>
    private bool patiencePermaFull = false;
    /// <summary>
    /// Collects the patience value of the item just served; ProcessOrder adds it to Patience and
    /// then resets it to zero.
    /// </summary>
    public float patienceToAdd = 0;
    protected int tableLevel;
    protected int counterLevel;

    /// <summary>
    /// Created in Awake but only started in ShowOrdersAndCups; cleared when the routine finishes.
    /// </summary>
    protected Task _patienceTask;
    protected Task _boosterPatienceTask;

    [SerializeField] protected DropArea dropArea;

	/// <summary>
	/// Running sum of the prices of served items. A value above zero makes Leave spawn a tip and
	/// defer freeing the slot.
	/// </summary>
	public float currentBill = 0f;

    public Transform[] orderPositions;
    public Transform[] cupPositions;

    /// <summary>
    /// Three slots indexed by table position. A null slot has no cup, and the loops below skip it.
    /// </summary>
    protected ServingCup[] servingCups;

    /// <summary>
    /// Counts every order, booster included. It falls through ProcessOrder, or through
    /// BoosterPatienceRoutine when a booster times out, and PatienceRoutine ends at zero.
    /// </summary>
    protected int remainingOrders;
    /// <summary>
    /// Keeps PatienceRoutine from treating the zero remainingOrders before any order exists as a
    /// finished order.
    /// </summary>
    protected bool orderWasMade = false;
    private bool boosterOrderCompleted = false;

    protected List<OrderData> orders;
    /// <summary>
    /// Maps each cup or snack OrderData to its thumbnail so that serving it can hide the matching
    /// icon.
    /// </summary>
    protected Hashtable orderIndices;

    [SerializeField] protected GameObject snackThumbPrefab;
    [SerializeField] protected GameObject cupThumbPrefab;

    /// <summary>
    /// Raised by CupShouldWait and lowered by CupFreeWait. While it is above zero, running out of
    /// patience does not end PatienceRoutine.
    /// </summary>
    protected int waitIndex = 0;
    /// <summary>
    /// True only from ShowOrdersAndCups until Leave; every ShouldAllowDrop branch requires it.
    /// </summary>
    protected bool canReceiveOrder = false;

    protected OrderBubble currentBubble;
    [SerializeField] private Transform orderBubblePosition;
    [SerializeField] protected GameObject orderBubblePrefab;

    private BoosterBubble boosterBubble;
    [SerializeField] private Transform boosterBubblePosition;
    [SerializeField] private Transform boosterBubbleDwarfPosition;
    [SerializeField] private GameObject boosterBubblePrefab;
    private bool hasBoosterOrder = false;

    /// <summary>
    /// Handle of the running ShowBoosterOrder coroutine, which ProcessOrder may stop and restart as
    /// instant.
    /// </summary>
    private Coroutine boosterRoutine;

    /// <summary>
    /// Cleared by Pause, which freezes both patience countdowns.
    /// </summary>
    protected bool updatePatience = true;

    /// <summary>
    /// Time when orders were shown, used to report how long a happy customer took.
    /// </summary>
    private float startOrderTime;

    [SerializeField] protected AudioSource audioSource;
    [SerializeField] protected AudioClip orderFulfilledAudio;

    /// <summary>
    /// Boxed as a struct when stored in the Hashtable, so each read gives a copy. The copy still
    /// points at the same thumbnail GameObject, so SetActive on it works.
    /// </summary>
    protected struct OrderIndexItem {
        public GameObject thumbnailObject;
    }

    /// <summary>
    /// This class only ever sets it to false. It is passed on to SpaceVacated.
    /// </summary>
    protected bool specialCustomer = false;

    public CustomerSpineRecycler customerSpineRecycler;

    public bool showBoosterInstantly;

    /// <summary>
    /// Highlights the customer with a 1% scale-up while a dragged item hovers over the drop area;
    /// deselecting restores scale 1.
    /// </summary>
    void IDropDelegate.OnDropAreaSelect() {
        float scale = 1.01f;
        this.transform.localScale = new Vector3(scale, scale, scale);
    }

    void IDropDelegate.OnDropAreaDeselect() {
        this.transform.localScale = Vector3.one;
    }

    protected int currentSatisfaction = 0;

    /// <summary>
    /// Before the exit walk the sprite is forced to satisfaction level 3. Every walk then takes the
    /// next walkway sorting group so that overlapping walkers alternate layers.
    /// </summary>
    void ICustomerWalk.WillBeginWalking(CustomerWalkState targetState) {
        if(targetState == CustomerWalkState.Exit) {
            SetSatisfactionLevel(3);
        }

        customerSprite.SetZOrder((int)NextWalkSortingOrder());
    }

    protected static int sortingIndex = 0;

    /// <summary>
    /// Reaching Wait means the customer has arrived and orders can be shown; any other finished
    /// walk is treated as having left the shop.
    /// </summary>
    void ICustomerWalk.DidFinishWalking(CustomerWalkState targetState) {
        if(targetState == CustomerWalkState.Wait) {
            ShowOrdersAndCups();
            // Drops the waiting customer to a fixed sorting order behind the walkway groups used
            // while walking.
            customerSprite.SetZOrder(-100);
            customerSprite.PlayOrder();

            EventManager.Instance.TriggerEvent(new TutorialConditionEvent("CUSTOMER_ARRIVED"));
        } else {
            customerDelegate.DidLeaveShop(this);

            EventManager.Instance.TriggerEvent(new TutorialConditionEvent("CUSTOMER_EXITED"));
        }
    }

    /// <summary>
    /// Cycles a static index shared by all customers through 0, 1 and 2. For example, the first
    /// call moves it from 0 to 1 and returns Walkway_2, then Walkway_3, then Walkway_1.
    /// </summary>
    protected static TalnoRa.Constants.SortingOrderGroup NextWalkSortingOrder() {
        sortingIndex = (sortingIndex+1) % 3;
        if (sortingIndex == 0)
            return TalnoRa.Constants.SortingOrderGroup.Walkway_1;
        else if (sortingIndex == 1)
            return TalnoRa.Constants.SortingOrderGroup.Walkway_2;
        else
            return TalnoRa.Constants.SortingOrderGroup.Walkway_3;
    }

    /// <summary>
    /// Every assignment, including each frame's decrement, also refreshes the patience bar and the
    /// satisfaction level through UpdatePatienceBar.
    /// </summary>
    public float Patience {
        get { return _patience; }
        set { _patience = value; UpdatePatienceBar(_patience); }
    }

    public float BoosterPatience {
        get { return _boosterPatience; }
        set { _boosterPatience = value; UpdateBoosterPatienceBar(_boosterPatience); }
    }

    /// <summary>
    /// Wires this component as responder for its drop area and walker, and prepares the two
    /// patience coroutines as Tasks that are started later by ShowOrdersAndCups and
    /// ShowBoosterOrder.
    /// </summary>
    protected void Awake() {
        dropArea.dropDelegate = this;
        walker.responder = this;

        servingCups = new ServingCup[3];
        orderIndices = new Hashtable();

        _patienceTask = new Task(this, this.PatienceRoutine(), false);
        _boosterPatienceTask = new Task(this, this.BoosterPatienceRoutine(), false);

        specialCustomer = false;
    }

    /// <summary>
    /// Waits one frame and ends.
    /// </summary>
    protected IEnumerator AnimateShowBubble() {
        yield return null;
    }


    /// <summary>
    /// Spawns the order bubble under the world canvas at scale 1 and places it over
    /// orderBubblePosition.
    /// </summary>
    private OrderBubble MakeBubble() {

        GameObject orderBubbleObject = GameObject.Instantiate(orderBubblePrefab);
        orderBubbleObject.transform.SetParent(Bribedex.Singleton<GameManager>.Instance.WorldCanvas.transform);

        orderBubbleObject.transform.localScale = Vector3.one;

        RectTransform canvasRect = orderBubbleObject.transform as RectTransform;
        Canvas canvas = Bribedex.Singleton<GameManager>.Instance.WorldCanvas;
        RectTransform worldObject_ParentCanvasRect = canvas.transform as RectTransform;

        // Viewport coordinates run from 0 to 1. Multiplying by the canvas size and subtracting
        // half gives an offset from the canvas centre: a 1920-wide canvas at viewport x 0.75 gives
        // 1440 - 960 = 480.
        Vector2 ViewportPosition = Camera.main.WorldToViewportPoint(orderBubblePosition.transform.position);

        Vector2 WorldObject_ScreenPosition =
            new Vector2(
                ((ViewportPosition.x * worldObject_ParentCanvasRect.sizeDelta.x) - (worldObject_ParentCanvasRect.sizeDelta.x * 0.5f)),
                ((ViewportPosition.y * worldObject_ParentCanvasRect.sizeDelta.y) - (worldObject_ParentCanvasRect.sizeDelta.y * 0.5f)));

        canvasRect.anchoredPosition = WorldObject_ScreenPosition;

        return orderBubbleObject.GetComponent<OrderBubble>();
    }

    /// <summary>
    /// Same placement as MakeBubble but for the booster bubble. Customers keyed "dwarf" use their
    /// own anchor transform.
    /// </summary>
    private BoosterBubble MakeBoosterBubble() {
        GameObject boosterBubbleObject = GameObject.Instantiate(boosterBubblePrefab);
        boosterBubbleObject.transform.SetParent(Bribedex.Singleton<GameManager>.Instance.WorldCanvas.transform);
        boosterBubbleObject.transform.localScale = Vector3.one;

        RectTransform canvasRect = boosterBubbleObject.transform as RectTransform;
        Canvas canvas = Bribedex.Singleton<GameManager>.Instance.WorldCanvas;
        RectTransform worldObject_ParentCanvasRect = canvas.transform as RectTransform;

        Vector2 ViewportPosition;
        if( customerData.key == "dwarf" ) {
            ViewportPosition = Camera.main.WorldToViewportPoint(boosterBubbleDwarfPosition.transform.position);
        }
        else {
            ViewportPosition = Camera.main.WorldToViewportPoint(boosterBubblePosition.transform.position);
        }
        Vector2 WorldObject_ScreenPosition =
            new Vector2(
                ((ViewportPosition.x * worldObject_ParentCanvasRect.sizeDelta.x) - (worldObject_ParentCanvasRect.sizeDelta.x * 0.5f)),
                ((ViewportPosition.y * worldObject_ParentCanvasRect.sizeDelta.y) - (worldObject_ParentCanvasRect.sizeDelta.y * 0.5f)));

        canvasRect.anchoredPosition = WorldObject_ScreenPosition;

        return boosterBubbleObject.GetComponent<BoosterBubble>();
    }



    /// <summary>
    /// Builds the order list from the customer's drink preference. Cup orders get a serving cup and
    /// a thumbnail, snack orders get a thumbnail, and a booster order fills the booster bubble.
    /// </summary>
    public virtual void MakeOrder() {
        currentBubble = MakeBubble();
        boosterBubble = MakeBoosterBubble();

        orders = Bribedex.Singleton<GameManager>.Instance.GenerateOrderList(customerData.drinkPreference);
        // The count includes booster orders, which have no thumbnail or cup.
        remainingOrders = orders.Count;

        int remainingCups = 0;
        for (int i = 0; i < orders.Count; i++) {
            OrderData orderData = orders[i];

            if (orderData.Type == OrderType.Cup) {
                DrinkOrderData drinkOrderData = (DrinkOrderData)orderData;
                // The nth cup order in the list takes table slot n, so the first cup goes to slot
                // 0.
                GenerateServingCup(remainingCups++, drinkOrderData.CupDetail);

                OrderIndexItem orderIndexItem = new OrderIndexItem();
                GameObject thumbnailObject = GameObject.Instantiate(cupThumbPrefab);

                DisplayCup displayCup = thumbnailObject.GetComponent<DisplayCup>();
                displayCup.SetCupOrderData(drinkOrderData);

                orderIndexItem.thumbnailObject = thumbnailObject;

                currentBubble.AddObjectForKey(thumbnailObject, orderData);
                // Each OrderData must be a distinct key here, since Hashtable.Add throws on a
                // duplicate.
                orderIndices.Add(orderData, orderIndexItem);
            }
            else if (orderData.Type == OrderType.Snack) {
                SnackOrderData snackOrderData = (SnackOrderData)orderData;

                OrderIndexItem orderIndexItem = new OrderIndexItem();
                GameObject thumbnailObject = GameObject.Instantiate(snackThumbPrefab);

                SnackDisplay snackDisplay = thumbnailObject.GetComponent<SnackDisplay>();
                snackDisplay.SetSnackOrderData(snackOrderData);

                orderIndexItem.thumbnailObject = thumbnailObject;

                currentBubble.AddObjectForKey(thumbnailObject, orderData);
                orderIndices.Add(orderData, orderIndexItem);
            }
            else if (orderData.Type == OrderType.Booster) {
                BoosterOrderData boosterOrderData = (BoosterOrderData)orderData;

                boosterBubble.SetBoosterOrder(boosterOrderData.Data);
                hasBoosterOrder = true;
            }
        }

        // Both bubbles and the cup row stay hidden until ShowOrdersAndCups runs on arrival.
        currentBubble.HideInstantly();
        boosterBubble.HideInstantly();

        cupPositions[0].parent.gameObject.SetActive(false);

        orderWasMade = true;
    }

    /// <summary>
    /// Same as MakeOrder, but each ';'-separated segment of the preset becomes one order through
    /// GameManager, so "a;b" yields two orders in that order.
    /// </summary>
    public void MakeOrderWithPreset(string orderPreset) {
        currentBubble = MakeBubble();
        boosterBubble = MakeBoosterBubble();

        orders = new List<OrderData>();

        string[] orderArr = orderPreset.Split(';');

        foreach(string o in orderArr) {
            orders.Add(Bribedex.Singleton<GameManager>.Instance.OrdersFromPresetString(o));
        }
        
        remainingOrders = orders.Count;

        int remainingCups = 0;
        for (int i = 0; i < orders.Count; i++) {
            OrderData orderData = orders[i];

            if (orderData.Type == OrderType.Cup) {
                DrinkOrderData drinkOrderData = (DrinkOrderData)orderData;
                GenerateServingCup(remainingCups++, drinkOrderData.CupDetail);

                OrderIndexItem orderIndexItem = new OrderIndexItem();
                GameObject thumbnailObject = GameObject.Instantiate(cupThumbPrefab);

                DisplayCup displayCup = thumbnailObject.GetComponent<DisplayCup>();
                displayCup.SetCupOrderData(drinkOrderData);

                orderIndexItem.thumbnailObject = thumbnailObject;

                currentBubble.AddObjectForKey(thumbnailObject, orderData);
                orderIndices.Add(orderData, orderIndexItem);
            }
            else if (orderData.Type == OrderType.Snack) {
                SnackOrderData snackOrderData = (SnackOrderData)orderData;

                OrderIndexItem orderIndexItem = new OrderIndexItem();
                GameObject thumbnailObject = GameObject.Instantiate(snackThumbPrefab);

                SnackDisplay snackDisplay = thumbnailObject.GetComponent<SnackDisplay>();
                snackDisplay.SetSnackOrderData(snackOrderData);

                orderIndexItem.thumbnailObject = thumbnailObject;

                currentBubble.AddObjectForKey(thumbnailObject, orderData);
                orderIndices.Add(orderData, orderIndexItem);
            }
            else if (orderData.Type == OrderType.Booster) {
                BoosterOrderData boosterOrderData = (BoosterOrderData)orderData;

                boosterBubble.SetBoosterOrder(boosterOrderData.Data);
                hasBoosterOrder = true;
            }

        }

        currentBubble.HideInstantly();
        boosterBubble.HideInstantly();

        cupPositions[0].parent.gameObject.SetActive(false);

        orderWasMade = true;
    }




    /// <summary>
    /// Puts a random cup of the ordered size into the slot, reparents it to the matching cup
    /// position and tags it with the slot, so its content callbacks report which slot changed.
    /// CupIsCleaned also uses it to refill a slot.
    /// </summary>
    public void GenerateServingCup(int tablePosition, CupDetail detail) {
        servingCups[tablePosition] = Bribedex.Singleton<GameManager>.Instance.RandomCup(detail.cupSize);
        servingCups[tablePosition].allowDrop = true;
        servingCups[tablePosition].transform.SetParent(cupPositions[tablePosition]);
        servingCups[tablePosition].transform.localPosition = Vector3.zero;
        servingCups[tablePosition].transform.localScale = Vector3.one;
        servingCups[tablePosition].contentDelegate = this;
        servingCups[tablePosition].tablePosition = tablePosition;
    }

    /// <summary>
    /// Satisfaction is set from Patience before Patience is filled, so it starts from whatever
    /// value the field holds. The patience bonus (venue and counter level) is added straight into
    /// customerData.maxPatience.
    /// </summary>
    public void SetData(int aPosition, CustomerKey customerKey) {
        this.position = aPosition;

        customerData = Bribedex.Singleton<GameManager>.Instance.GetCustomerData(customerKey);
        int customerSatisfaction = customerData.SatisfactionRatingForPatience(Patience);
        SetSatisfactionLevel(customerSatisfaction);

        customerSprite.customerSpriteLoader = this;
        customerSprite.LoadSpriteData(customerKey);

        // Must run before the bonus lines below, which read counterLevel.
        LoadUpgrades();

        float patienceBonus = Bribedex.Singleton<GameManager>.Instance.GetCurrentPatienceBonus();
        patienceBonus += Bribedex.Singleton<GameManager>.Instance.GetCounterPatienceIncreaseForLevel(counterLevel);
        customerData.maxPatience += patienceBonus;

        // Assigning Patience also recalculates satisfaction. The bubble bar only updates once a
        // bubble exists.
        Patience = customerData.maxPatience;
        BoosterPatience = Balance.maxBoosterPatience;
    }


    public void LoadUpgrades() {
        tableLevel = PlayerData.Instance.LevelForKey("TABLE_LEVEL");
        counterLevel = PlayerData.Instance.LevelForKey("COUNTER_LEVEL");
    }

    /// <summary>
    /// Shows patience as a fraction of the maximum, so 30 left of 60 draws 0.5. The sprite and the
    /// bubble's level only change when the satisfaction rating actually changes.
    /// </summary>
    public virtual void UpdatePatienceBar(float currentPatience) {
        if (currentBubble != null) {
            currentBubble.SetPatience(currentPatience / customerData.maxPatience);
        }

        int customerSatisfaction = customerData.SatisfactionRatingForPatience(currentPatience);
        if (currentSatisfaction != customerSatisfaction) {
            SetSatisfactionLevel(customerSatisfaction);

            if (currentBubble != null) {
                currentBubble.SetPatienceLevel(customerSatisfaction);
            }
        }
    }

    /// <summary>
    /// Booster patience is shown against the fixed Balance maximum, not the customer's own maximum.
    /// </summary>
    public virtual void UpdateBoosterPatienceBar(float currentBoosterPatience) {
        if (boosterBubble != null) {
            boosterBubble.SetPatience(currentBoosterPatience / Balance.maxBoosterPatience);
        }
    }

    /// <summary>
    /// Runs once per frame. It ends when patience is zero and no cup wait is pending, or when every
    /// order is done after an order was made. It then locks the cups, reports success or failure,
    /// hides the bubble, plays the leave voice, waits 0.3 s and leaves, happy only if nothing
    /// remains.
    /// </summary>
    public IEnumerator PatienceRoutine() {
        bool canExit = false;

        while (!canExit) {
            if (Patience > 0) {
                if (updatePatience && !patiencePermaFull)
                    Patience -= Time.deltaTime;
                // Clamps patience at zero after the decrement to keep the bar and satisfaction
                // from going negative.
                if (Patience < 0) Patience = 0;
            }
            else if(waitIndex == 0) {
                canExit = true;
            }

            if (remainingOrders == 0 && orderWasMade) {
                canExit = true;
            }

            yield return null;
        }

        // Stops further drops into the cups once the customer has decided to leave.
        for (int i = 0; i < servingCups.Length; i++) {
            ServingCup cup = servingCups[i];
            if (cup != null)
                cup.allowDrop = false;
        }

        if (remainingOrders == 0) {
            EventManager.Instance.TriggerEvent(new TutorialConditionEvent("CUSTOMER_SUCCESS_ORDER"));
        }
        else {
            EventManager.Instance.TriggerEvent(new TutorialConditionEvent("CUSTOMER_FAILED_ORDER"));
        }

        HideBubble();

        PlayLeaveAudio(ComputeSatisfaction());

        yield return new WaitForSeconds(0.3f);

        Leave(remainingOrders == 0);
        _patienceTask = null;
    }


    /// <summary>
    /// Counts down the booster bubble while it is shown. The customer stays if it expires.
    /// </summary>
    public IEnumerator BoosterPatienceRoutine() {
        bool boosterBubbleExit = false;

        while (!boosterBubbleExit) {
            if (BoosterPatience > 0) {
                if (updatePatience) BoosterPatience -= Time.deltaTime;
                if (BoosterPatience < 0) BoosterPatience = 0;
            }
            else {
                // customers don't leave when booster order fails
                boosterBubbleExit = true;
            }

            if (boosterOrderCompleted) {
                boosterBubbleExit = true;
            }

            yield return null;
        }

        // An expired booster is dropped from remainingOrders so that serving the other orders can
        // still bring the count to zero.
        if (!boosterOrderCompleted) {
            remainingOrders--;
        }

        boosterBubble.Hide();
        boosterRoutine = null;
        _boosterPatienceTask = null;
    }

    public virtual void HideBubble() {
        currentBubble.Hide();
    }

    /// <summary>
    /// The booster bubble may never have been created, so it is checked before being destroyed.
    /// </summary>
    public virtual void DestroyBubble() {
        GameObject.Destroy(currentBubble.gameObject);
        if (boosterBubble != null) {
            GameObject.Destroy(boosterBubble.gameObject);
        }
    }

    /// <summary>
    /// Forwards a level to the sprite only when it differs from the stored one, so a first level of
    /// 0 is not forwarded because the field starts at 0.
    /// </summary>
    public void SetSatisfactionLevel(int satisfactionLevel) {

        if (satisfactionLevel != this.currentSatisfaction) {

            currentSatisfaction = satisfactionLevel;
            customerSprite.SetSatisfactionLevel(satisfactionLevel);
        }
    }

    /// <summary>
    /// The tip is customerTip + itemTip + guestLevelBonus. customerTip comes from the satisfaction
    /// level for the patience left, itemTip from the game's current tip bonus and the table level, and guestLevelBonus
    /// from the guest level when the customer has a level key. The tip shows the bill and this
    /// total.
    /// </summary>
    public virtual void LeavePay() {
        // The tip appears at the first cup position.
        GameObject tipObject = GameObject.Instantiate(tipPrefab, cupPositions[0].position, Quaternion.identity);

        int satisfaction = customerData.SatisfactionRatingForPatience(Patience);

        float guestLevelBonus = 0f;

        // A null or empty levelKey gives no guest level bonus.
        if (customerData.levelKey != null && customerData.levelKey.Length > 0) {
            int currentLevel = PlayerData.Instance.GetGuestLevel(customerData.levelKey);
            guestLevelBonus = customerData.paymentBonus.GetBonusForLevel(currentLevel);
        }

        float customerTip = customerData.tipValues.GetFloatForLevel(satisfaction);

        float itemTip = Bribedex.Singleton<GameManager>.Instance.GetCurrentTipBonus();
        itemTip += Bribedex.Singleton<GameManager>.Instance.GetTableTipIncreaseForLevel(tableLevel);

        // For example, a satisfaction tip of 2, an item tip of 1.5 and no guest bonus give a total
        // of 3.5.
        float totalTip = customerTip + itemTip + guestLevelBonus;

        Debug.Log(customerData.customerKey + " TIPS: SAT:" + customerTip + " ITEM:" + itemTip + " TOTAL:" + totalTip);

        Tip tip = tipObject.GetComponent<Tip>();
        tip.SetValue(currentBill, totalTip, satisfaction);
        tip.controller = this;
    }

    /// <summary>
    /// Tears down the customer's table state, pays if billed, reports the result to GameManager and
    /// starts the exit walk.
    /// </summary>
    public void Leave(bool happy) {
        canReceiveOrder = false;

        for (int i = 0; i < servingCups.Length; i++) {
            ServingCup servingCup = servingCups[i];
            if (servingCup != null)
                servingCup.LeaveCleanup();
        }

        this.DestroyBubble();
        // Destroy takes effect at the end of the frame, so the bubble is also deactivated to hide
        // it right away.
        currentBubble.gameObject.SetActive(false);

        this.cupPositions[0].parent.gameObject.SetActive(false);

        // With a bill, the slot is freed later through AcceptedTip once the tip is taken; without
        // one, it is freed below right away.
        bool hasTip = this.currentBill > 0f;

        if (hasTip) { //give tip
            LeavePay();
        }

        if (happy) {

            // Happy customers also report the seconds since ShowOrdersAndCups started the order.
            Bribedex.Singleton<GameManager>.Instance.CustomerLeftHappy(customerData.key, ComputeSatisfaction(), Time.time - startOrderTime);
        }
        else
            Bribedex.Singleton<GameManager>.Instance.CustomerLeft(customerData.key, ComputeSatisfaction());

        CustomerWalker walker = GetComponent<CustomerWalker>();
        walker.WalkOut();

        if (!hasTip) {
            customerDelegate.SpaceVacated(position, specialCustomer);
        }

    }

    /// <summary>
    /// Picks a voice clip for satisfaction levels 0 to 5. Any other value keeps the previous clip,
    /// which then plays from the start.
    /// </summary>
    public void PlayLeaveAudio(float satisfaction) {
        if (satisfaction == 5) {
            audioSource.clip = customerData.voiceSet.ecstaticVoice;
        }
        else if (satisfaction == 4) {
            audioSource.clip = customerData.voiceSet.happyVoice;
        }
        else if (satisfaction == 3) {
            audioSource.clip = customerData.voiceSet.stoicVoice;
        }
        else if (satisfaction == 2) {
            audioSource.clip = customerData.voiceSet.sadVoice;
        }
        else if (satisfaction == 1) {
            audioSource.clip = customerData.voiceSet.angryVoice;
        }
        else if (satisfaction == 0) {
            audioSource.clip = customerData.voiceSet.furiousVoice;
        }
        audioSource.time = 0;

        AudioManager.PlaySFX(audioSource);
    }

    /// <summary>
    /// Satisfaction rating for the patience left at the moment of the call.
    /// </summary>
    public float ComputeSatisfaction() {
        return customerData.SatisfactionRatingForPatience(Patience);
    }

    /// <summary>
    /// Returns the key of every snack order in orders, once per order.
    /// </summary>
    public virtual List<string> GetAllowedSnacks() {
        List<string> snacks = new List<string>();
        foreach(OrderData oData  in orders) {
            if( oData.Type == OrderType.Snack) {
                SnackOrderData sOrder = oData as SnackOrderData;
                if ( sOrder != null)
                    snacks.Add(sOrder.Data.key);
            }
        }

        return snacks;
    }

    /// <summary>
    /// False while the booster bubble is not showing. Otherwise only the first booster order in the
    /// list is compared by key.
    /// </summary>
    public bool IsBoosterAllowed(BoosterData boosterData) {
        if (!boosterBubble.IsActive())
            return false;

        foreach(OrderData oData in orders) {
            if(oData.Type == OrderType.Booster) {
                BoosterOrderData bOrder = oData as BoosterOrderData;
                if (bOrder != null)
                    return bOrder.Data.key == boosterData.key;
            }
        }
        return false;
    }

    /// <summary>
    /// Shared path for every served order. It bills it, takes one off remainingOrders, and while
    /// orders remain adds the per-item patience that ProcessOrderCup and ProcessOrderSnack put in
    /// patienceToAdd plus a flat 8, capped at maxPatience.
    /// </summary>
    public void ProcessOrder(OrderData orderData, int tablePosition) {
        if (orderData.Type == OrderType.Cup) {
            ProcessOrderCup(orderData, tablePosition);
        }
        else if (orderData.Type == OrderType.Snack) {
            ProcessOrderSnack(orderData);
        } else if(orderData.Type == OrderType.Booster) {
            ProcessOrderBooster(orderData);
        }

        // Only served orders reach this point; an expired booster is subtracted in
        // BoosterPatienceRoutine instead.
        remainingOrders--;

        if(remainingOrders > 0) {
            // For example, a cup worth 5 patience gives 13, so 40 patience becomes 53, capped at a
            // maximum of 60.
            patienceToAdd += 8f;
            Patience += patienceToAdd;
            Patience = Mathf.Min(Patience, customerData.maxPatience);
            audioSource.clip = orderFulfilledAudio;

            AudioManager.PlaySFX(audioSource);
        }
        patienceToAdd = 0;

        // When one order is left, a booster routine exists and the booster is not done, the main
        // bubble is hidden. If the booster bubble is not yet showing, its delayed display is
        // replaced with an instant one.
        if(remainingOrders == 1 && boosterRoutine != null && !boosterOrderCompleted) {
            HideBubble();
            if(!boosterBubble.IsActive()) {
                StopCoroutine(boosterRoutine);
                boosterRoutine = StartCoroutine(ShowBoosterOrder(true));
            }
        }
    }

    /// <summary>
    /// Bills the price of the served cup, adds its patience, destroys the cup and hides its
    /// thumbnail. Unity's null check treats the destroyed cup as null once destruction completes,
    /// so slot loops then skip it.
    /// </summary>
    public virtual void ProcessOrderCup(OrderData data, int tablePosition) {
        Bribedex.Singleton<GameManager>.Instance.DrinkWasServed(((DrinkOrderData)data).Data);
        currentBill = currentBill + servingCups[tablePosition].CupData.price;

        patienceToAdd += servingCups[tablePosition].CupData.patience;
        GameObject.Destroy(servingCups[tablePosition].gameObject);

        OrderIndexItem orderIndexItem = (OrderIndexItem)orderIndices[data];
        orderIndexItem.thumbnailObject.SetActive(false);

        data.Destroy();
    }

    /// <summary>
    /// Bills the snack price, adds its patience and hides the snack thumbnail; snacks have no table
    /// slot.
    /// </summary>
    public virtual void ProcessOrderSnack(OrderData data) {
        Bribedex.Singleton<GameManager>.Instance.SnackWasServed(((SnackOrderData)data).Data);

        SnackOrderData snackOrderData = data as SnackOrderData;
        currentBill = currentBill + snackOrderData.Data.price;

        patienceToAdd += snackOrderData.Data.patience;
        OrderIndexItem orderIndexItem = (OrderIndexItem)orderIndices[data];
        orderIndexItem.thumbnailObject.SetActive(false);

        data.Destroy();
    }

    /// <summary>
    /// Bills the booster, fills patience and keeps it full, and marks the booster done so
    /// BoosterPatienceRoutine exits on its next frame.
    /// </summary>
    public void ProcessOrderBooster(OrderData data) {
        Bribedex.Singleton<GameManager>.Instance.BoosterWasServed(((BoosterOrderData)data).Data, customerData.key);

        BoosterOrderData boosterOrderData = data as BoosterOrderData;
        currentBill = currentBill + boosterOrderData.Data.price;

        patiencePermaFull = true;
        Patience = customerData.maxPatience;
        boosterOrderCompleted = true;

        data.Destroy();
    }

    /// <summary>
    /// True if any present cup would accept the dragged item.
    /// </summary>
    public bool IsAllowedInCup(Draggable draggable) {
        for (int tablePos = 0; tablePos < 3; tablePos++) {
            if (servingCups[tablePos] != null && servingCups[tablePos].ShouldAllowDrop(draggable))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Tries the dragged item on a copy of each accepting cup against each cup order. The first
    /// exact match (score 0) gets the drop right away; otherwise the lowest score wins. Because the
    /// best score starts at 1000, even an incompatible score of 100 picks a cup.
    /// </summary>
    public void SearchBestCupToFill(Draggable draggable) {
        //search the best cup
        int bestCupIndex = -1;
        int bestCupDifference = 1000;

        for (int i = 0; i < 3; i++) {
            if (servingCups[i] == null)
                continue;

            if (!servingCups[i].ShouldAllowDrop(draggable))
                continue;

            int cupFillCount = servingCups[i].GetFillCount();

            for (int j = 0; j < orders.Count; j++) {
                if (orders[j].Type != OrderType.Cup)
                    continue;

                DrinkOrderData drinkOrderData = (DrinkOrderData)orders[j];

                CupData clone = servingCups[i].CupData.Clone();
                if (draggable.GetComponent<Cup>() != null) {
                    Cup dragCup = draggable.GetComponent<Cup>();
                    clone.AddFill(dragCup.FillData);
                }
                if (draggable.GetComponent<AddOn>() != null) {
                    AddOn addOn = draggable.GetComponent<AddOn>();
                    clone.AddAddOn(addOn.AddOnData);
                }

                int diff = CompareCups(drinkOrderData.Data, clone);

                if (diff == 0) {
                    servingCups[i].DidDrop(draggable);

                    return;
                }
                else if (diff < bestCupDifference) {
                    bestCupIndex = i;
                    bestCupDifference = diff;
                }
            }
        }

        servingCups[bestCupIndex].DidDrop(draggable);
    }


    /// <summary>
    /// Scores how far a serving is from an order: fills and add-ons still missing add 1 each, and
    /// 100 means the serving can no longer become this order.
    /// </summary>
    public int CompareCups(CupData order, CupData serving) {
        int score = 0;

        if (order.cupSize != serving.cupSize)
            return 100;

        // Loops over the serving's fills and compares them with the order's fills at the same
        // index; a serving with more fills than the order can never match it.
        for (int i = 0; i < serving.fills.Count; i++) {
            if (i >= order.fills.Count || order.fills[i] != serving.fills[i]) {
                return 100;
            }
        }

        // For example, an order with fills A, B, C and a serving with A, B scores 1 here; a
        // serving with A, C already returned 100 above.
        score += order.fills.Count - serving.fills.Count;

        int matchingAddOns = 0;
        // Counts serving add-ons that have a same-key add-on in the order; any serving add-on
        // without one makes the cup incompatible.
        foreach (AddOnData addOn in serving.addOns) {
            foreach (AddOnData orderAddOn in order.addOns) {
                if (orderAddOn.key == addOn.key)
                    ++matchingAddOns;
            }
        }
        if (matchingAddOns < serving.addOns.Count)
            return 100;

        // Each order add-on still missing adds 1, so order add-ons [x] against none adds 1.
        score += order.addOns.Count - serving.addOns.Count;

        return score;
    }

    /// <summary>
    /// Number of table slots that still hold a cup.
    /// </summary>
    public int CountRemainingCups() {
        int remainingCups = 0;

        for (int i = 0; i < servingCups.Length; i++) {
            ServingCup cup = servingCups[i];
            if (cup != null) {
                ++remainingCups;
            }
        }

        return remainingCups;
    }

    public bool IsCustomerSpecial() {
        return specialCustomer;
    }

    /// <summary>
    /// When a cup's contents change, the first cup order whose data Equals the new contents is
    /// processed as served from that slot.
    /// </summary>
    public void DidChangeCupContents(CupData data, int tablePosition) {

        foreach (OrderData orderData in orders) {
            if (orderData.Type == OrderType.Cup) {
                DrinkOrderData drinkOrderData = orderData as DrinkOrderData;

                if (drinkOrderData != null && data.Equals(drinkOrderData.Data)) {
                    ProcessOrder(drinkOrderData, tablePosition);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// A cleaned cup is replaced by a fresh random cup of the same size in the same slot.
    /// </summary>
    public void CupIsCleaned(CupDetail detail, int tablePosition) {
        GenerateServingCup(tablePosition, detail);
    }

    public void CupShouldWait() {
        waitIndex++;
    }

    public void CupFreeWait() {
        waitIndex--;
    }

    /// <summary>
    /// Frees the customer's slot when a tip was given; Leave skips this in that case.
    /// </summary>
    public void AcceptedTip() {
        customerDelegate.SpaceVacated(position, specialCustomer);
    }

    /// <summary>
    /// Decides by the dragged item's component. Snacks must match a snack order key, boosters the
    /// booster order, and cups, add-ons and runes must fit some serving cup; all need
    /// canReceiveOrder.
    /// </summary>
    public bool ShouldAllowDrop(Draggable draggable) {
        if (draggable.GetComponent<Snack>() != null) {
            return GetAllowedSnacks().Contains(draggable.GetComponent<Snack>().snackKey) && canReceiveOrder;
        }

        if (draggable.GetComponent<Booster>() != null) {
            return IsBoosterAllowed(draggable.GetComponent<Booster>().BoosterData) && canReceiveOrder;
        }

        if (draggable.GetComponent<Cup>() != null) {
            return ( IsAllowedInCup(draggable) && canReceiveOrder 
                && !(CountRemainingCups() > 1));    // customer can not receive cup when there are 2 cups remaining because he might receive piggyback cup
        }

        if (draggable.GetComponent<AddOn>() != null) {
            return IsAllowedInCup(draggable) && canReceiveOrder;
        }

        if (draggable.GetComponent<Rune>() != null) {
            return IsAllowedInCup(draggable) && canReceiveOrder;
        }
        
        return false;
    }

    public void DidDrop(Draggable draggable) {
        if (draggable.GetComponent<Snack>() != null) {

            Snack snack = draggable.GetComponent<Snack>();
            // Serves the first snack order with the same key and consumes the dragged snack.
            foreach (OrderData orderData in orders) {
                if (orderData.Type == OrderType.Snack) {
                    SnackOrderData snackOrderData = orderData as SnackOrderData;
                    if (snackOrderData.Data.key == snack.snackKey) {
                        ProcessOrder(snackOrderData, 0);
                        GameObject.Destroy(snack.gameObject);
                        break;
                    }
                }
            }

            return;
        }

        if (draggable.GetComponent<Booster>() != null) {
            Booster booster = draggable.GetComponent<Booster>();
            // Takes the first booster order without comparing keys, since ShouldAllowDrop already
            // checked the key through IsBoosterAllowed.
            foreach (OrderData orderData in orders) {
                if (orderData.Type == OrderType.Booster) {
                    BoosterOrderData boosterOrder = orderData as BoosterOrderData;
                    ProcessOrder(boosterOrder, 0);
                    GameObject.Destroy(booster.gameObject);
                    break;
                }
            }

            return;
        }

        // Cups, add-ons and runes are routed to whichever serving cup fits the orders best.
        if (draggable.GetComponent<Cup>() != null) {
            SearchBestCupToFill(draggable);
        }
        else if (draggable.GetComponent<AddOn>() != null) {
            SearchBestCupToFill(draggable);
        }
        else if (draggable.GetComponent<Rune>() != null) {
            SearchBestCupToFill(draggable);
        }
    }

    public void DidRemove(Draggable draggable) {

    }

    /// <summary>
    /// Freezes or resumes both patience countdowns.
    /// </summary>
    public virtual void Pause(bool shouldPause) {
        updatePatience = !shouldPause;
    }

    public virtual void ActivateCup(bool allowDrop) {
        for (int i = 0; i < servingCups.Length; i++) {
            ServingCup cup = servingCups[i];
            if (cup != null)
                cup.allowDrop = allowDrop;
        }
    }

    /// <summary>
    /// Runs on arrival. It refills patience, shows the order bubble at the current screen position,
    /// schedules the booster bubble, slides in the cups, starts the patience countdown and opens
    /// the customer to drops.
    /// </summary>
    public virtual void ShowOrdersAndCups() {
        Patience = customerData.maxPatience;

        currentBubble.Show();

        RectTransform canvasRect = currentBubble.transform as RectTransform;
        Canvas canvas = Bribedex.Singleton<GameManager>.Instance.WorldCanvas;
        RectTransform worldObject_ParentCanvasRect = canvas.transform as RectTransform;

        Vector2 ViewportPosition = Camera.main.WorldToViewportPoint(orderBubblePosition.transform.position);

        Vector2 WorldObject_ScreenPosition =
            new Vector2(
                ((ViewportPosition.x * worldObject_ParentCanvasRect.sizeDelta.x) - (worldObject_ParentCanvasRect.sizeDelta.x * 0.5f)),
                ((ViewportPosition.y * worldObject_ParentCanvasRect.sizeDelta.y) - (worldObject_ParentCanvasRect.sizeDelta.y * 0.5f)));

        canvasRect.anchoredPosition = WorldObject_ScreenPosition;

        if (hasBoosterOrder) {
            boosterRoutine = StartCoroutine(ShowBoosterOrder(showBoosterInstantly));
        }

        this.cupPositions[0].parent.gameObject.SetActive(true);

        int cupIndex = 0;

        for (int i = 0;i<3;i++) {
            ServingCup servingCup = servingCups[i];

            if (servingCup == null)
                continue;

            servingCup.transform.position = this.transform.position;
            // Cups start at the customer's position and slide to their slots. cupIndex counts only
            // present cups, so the delays are 0, 0.1 and 0.2 s whichever slots are filled.
            StartCoroutine(ShowCup(servingCup.gameObject, this.cupPositions[i].transform.position, cupIndex*0.1f));
            ++cupIndex;
        }

        _patienceTask.Start();

        canReceiveOrder = true;

        startOrderTime = Time.time;

        audioSource.clip = customerData.voiceSet.orderVoice;
        AudioManager.PlaySFX(audioSource);
    }

    /// <summary>
    /// Unless instant, waits a random time between 2 s and half the customer's maximum patience (2
    /// to 30 s for a maximum of 60) before showing the booster bubble.
    /// </summary>
    public IEnumerator ShowBoosterOrder(bool instant) {
        if(!instant)
            yield return new WaitForSeconds(UnityEngine.Random.Range(2f, customerData.maxPatience/2f));

        Canvas canvas = Bribedex.Singleton<GameManager>.Instance.WorldCanvas;
        RectTransform canvasRect = canvas.transform as RectTransform;

        boosterBubble.Show();

        RectTransform boosterBubbleRect = boosterBubble.transform as RectTransform;

        Vector2 ViewportPosition;
        if ( customerData.key == "dwarf" ) {
            ViewportPosition = Camera.main.WorldToViewportPoint(boosterBubbleDwarfPosition.transform.position);
        }
        else {
            ViewportPosition = Camera.main.WorldToViewportPoint(boosterBubblePosition.transform.position);
        }

        Vector2 WorldObject_ScreenPosition =
            new Vector2(
                ((ViewportPosition.x * canvasRect.sizeDelta.x) - (canvasRect.sizeDelta.x * 0.5f)),
                ((ViewportPosition.y * canvasRect.sizeDelta.y) - (canvasRect.sizeDelta.y * 0.5f)));

        boosterBubbleRect.anchoredPosition = WorldObject_ScreenPosition;

        // Booster patience only starts draining once the bubble is visible.
        _boosterPatienceTask.Start();

        audioSource.clip = customerData.voiceSet.orderVoice;

        AudioManager.PlaySFX(audioSource);
    }

    /// <summary>
    /// Moves the object halfway to the target each frame until it is within 0.2, then snaps it
    /// there. A 4-unit gap closes in five frames: 2, 1, 0.5, 0.25, 0.125.
    /// </summary>
    protected IEnumerator ShowCup(GameObject obj, Vector3 targetPos, float waitDuration) {
        yield return new WaitForSeconds(waitDuration);


        while (Vector3.Distance(obj.transform.position, targetPos) > 0.2f) {
            obj.transform.position = Vector3.Lerp(obj.transform.position, targetPos, 0.5f);

            yield return null;
        }

        obj.transform.position = targetPos;

        yield return null;

    }

    public void Recycle() {
        customerSprite.Recycle();
    }

    /// <summary>
    /// Once the sprite has loaded, the loader link is cleared and the customer starts walking in.
    /// </summary>
    public void DidFinishLoading(CustomerSprite sprite) {
        sprite.customerSpriteLoader = null;

        CustomerWalker walker = GetComponent<CustomerWalker>();
        walker.WalkIn();
    }

    /// <summary>
    /// In debug builds with the auto-complete cheat on, clicking the customer runs every order in
    /// the list through ProcessOrder, then again if a booster order is still open.
    /// </summary>
    private void OnMouseUpAsButton() {
        if (Debug.isDebugBuild && GameCheats.autoComplete) {
            Debug.Log("ORDERS" + orders.Count);

            if (remainingOrders > 0) {
                foreach (OrderData order in orders) {
                    ProcessOrder(order, 0);
                }
            }

            if (hasBoosterOrder && !boosterOrderCompleted) {
                Debug.Log("CLEANING BOOSTERS");
                foreach (OrderData order in orders) {
                    ProcessOrder(order, 0);
                }
            }
        }
    }
}
