using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Bribedex;
using System;
using SmartLocalization;

/// <summary>
/// A data container for allowing us to specify the type of customer we need to generate
/// </summary>
[System.Serializable]
public class CustomerKey {
    // the folder to get this enemy from, e.g. Bob, Bricky..
    public string raceKey;
    // (OPTIONAL) the specific preset from the folder, e.g. Bob1, Bricky2
    public string presetKey;
    // (OPTIONAL) the specific skin for this enemy. e.g. if we want male Bob's or female Bob's
    public string skinKey;

    public CustomerKey(string raceKey, string presetKey = null, string skinKey = null) {
        this.raceKey = raceKey;
        this.presetKey = presetKey;
        this.skinKey = skinKey;
    }

    // custom Equals for comparison checks for inventories
    public override bool Equals(System.Object obj) {
        //Check for null and compare run-time types.
        if (obj == null) {
            return false;
        } else {
            // check if types check out
            CustomerKey p = obj as CustomerKey;

            if (p == null) {
                return false;
            } else {
                // Return true if the fields match:
                return raceKey == p.raceKey && presetKey == p.presetKey && skinKey == p.skinKey;
            }
        }
    }

    public bool Equals(CustomerKey p) {
        if (p == null) {
            return false;
        } else {
            // Return true if the fields match:
            return raceKey == p.raceKey && presetKey == p.presetKey && skinKey == p.skinKey;
        }
    }
}

/// <summary>
/// This class is responsible for controlling the dropoff of customers when they arrive at your shop in the game.
/// It's the entry point of all the customer logic, and you can tweak this to implement things like triggering customer spawns
/// on your own. 
/// 
/// This class gets information from GameManager about what rate they should arrive at, what time to deactivate the store,
/// e.t.c.
/// </summary>
public class CustomerArea : MonoBehaviour, ICustomerDelegate {

    [SerializeField]
    private Transform leftStart;
    [SerializeField]
    private Transform rightStart;
    // holder for containing all the walkers in the scene
    [SerializeField]
    private Transform walkers;
    public GameObject customerPrefab;
    public GameObject specialCustomerPrefab;

    [SerializeField]
    private float walkSpeed = 5f;

    private int currentCustomerCount;

    /// <summary>
    /// The drop off points that the Customer will walk to, to wait for a business to open up
    /// </summary>
    public List<Transform> dropPoints;

    // keep track of drop off points that are already occupied
    private List<bool> occupied;

    // keep track of what customers we've generated already so we can safely remove them
    private Hashtable customers;

    // looping task for spawning in customers
    private Task customerTask;

    private bool storeIsOpen;
    private bool shouldSpawn = true;

    private bool bossMode;
    private bool bossOccupied;

    public CustomerGenerator customerGenerator;

    public CustomerSpineRecycler spineRecycler;

    void ICustomerDelegate.DidLeaveShop(Customer customer) {

        // we've confirmed that we should remove this customer
        customer.Recycle();
        // Recycle runs before Destroy so the pooled spine object is handed back while the
        // customer's references still point to it.
        Destroy(customer.gameObject);

        // if it's the special customer, mark him as leaving
        if (customer.IsCustomerSpecial()) {
            bossOccupied = false;
        }

        // recount
        currentCustomerCount--;

        // run routine if final customer
        if (currentCustomerCount == 0 && storeIsOpen && shouldSpawn) {
            // Stop the old loop first so two CustomerArrive loops never run side by side and
            // double the arrival rate.
            if (customerTask != null) {
                customerTask.Stop();
                customerTask = null;
            }

            // When the last customer leaves, arrivals restart at once instead of waiting out the
            // rest of the current delay.
            customerTask = new Task(this, CustomerArrive(), true);
        }

        // Each departure may be the last one after closing, so the end-of-day tip sweep is retried
        // here.
        GetUncollectedTips();
    }

    private void OnEnable() {
        Singleton<EventManager>.Instance.AddListener<GamePhaseEvent>(GamePhaseDidChange);
        Singleton<EventManager>.Instance.AddListener<TimeRoutineEvent>(OnFinishWait);
        Singleton<EventManager>.Instance.AddListener<TutorialActionEvent>(TutorialEventReceived);
    }

    private void OnDisable() {
        if (Singleton<EventManager>.Instance != null) {
            Singleton<EventManager>.Instance.RemoveListener<GamePhaseEvent>(GamePhaseDidChange);
            Singleton<EventManager>.Instance.RemoveListener<TimeRoutineEvent>(OnFinishWait);
            Singleton<EventManager>.Instance.RemoveListener<TutorialActionEvent>(TutorialEventReceived);
        }
    }

    /// <summary>
    /// This is a centralized point that handles any change in game phases. This CustomerArea
    /// class will listen for changes in GameManager, and respond whenever a gamephase changes.
    /// 
    /// You'll notice that we pause & resume / run customer tasks based on certain phases, and set up
    /// booleans to communicate in custom situations. These function as hooks for the external Gamestate,
    /// so that we can integrate this logic easily.
    /// </summary>
    /// <param name="eventPhase">Phase event.</param>
    private void GamePhaseDidChange(GamePhaseEvent eventPhase) {
        GamePhase newPhase = eventPhase.phase;
        switch (newPhase) {
            case GamePhase.Intro:

                // allow drop off of shelves
                storeIsOpen = true;

                break;

            case GamePhase.Game:
                // start routine
                // if we do in fact want to spawn
                if (shouldSpawn) {
                    // if we don't have a customerTask running
                    // create a new task and start it
                    if (customerTask == null) {
                        int dayCount = PlayerData.Instance.GetDaysForCurrentVenue();

                        // Day counts are checked one ahead, so with dayCount 9, 19, 29 and so on
                        // the day runs in boss mode; dayCount 0 gives 1 % 10, a normal day.
                        if ((dayCount + 1) % 10 == 0) {
                            bossMode = true;
                            customerTask = new Task(this, SpecialCustomerArrive(), true);
                        } else {
                            bossMode = false;
                            customerTask = new Task(this, CustomerArrive(), true);
                        }
                    }

                    // Reached both for a freshly built task and for one left paused, so a Game
                    // phase after a tutorial pause resumes the existing loop instead of stacking a
                    // second one.
                    customerTask.StartOrResume();
                }
                break;

            case GamePhase.Outro:
                break;
        }
    }

    private void Awake() {
        customers = new Hashtable();
    }

    private void Start() {
        currentCustomerCount = 0;

        occupied = new List<bool>();
        for (int i = 0; i < dropPoints.Count; i++) {
            occupied.Add(false);
        }
    }

    #region For daily customer routine

    /// <summary>
    /// Generate a batch of customers. This process runs in a routine that loops with a delay constantly.
    /// When it completes, it will immediately schedule a new instance of this task.
    /// </summary>
    private IEnumerator CustomerArrive() {
        int customerQty = Singleton<GameManager>.Instance.GetCustomersPerArrival();
        
        for (int i = 0; i < customerQty; i++) {

            int nextIndex = RandomAvailableIndex();
            // RandomAvailableIndex returns -1 when every drop point is taken; that counts as one
            // missed customer and ends this batch.
            if (nextIndex >= occupied.Count || nextIndex < 0) {
                // we hit our max already. end logic
                Singleton<GameManager>.Instance.CustomerMissed();
                break;
            } else {
                // only refill with boss customer if he leaves
                if (bossOccupied) {
                    break;
                }

                // generate customer
                GenerateCustomer(nextIndex, false);
            }

        }

        yield return new WaitForSeconds(Singleton<GameManager>.Instance.GetArrivalRate());

        // loop routine
        customerTask = new Task(this, CustomerArrive(), true);
    }

    private IEnumerator SpecialCustomerArrive() {
        // The special customer always takes drop point 1, so dropPoints needs at least two
        // entries.
        int nextIndex = 1;
        GenerateCustomer(nextIndex, true);

        // After one delay the loop falls back to regular arrivals; bossOccupied keeps them out
        // until the special customer leaves.
        yield return new WaitForSeconds(Singleton<GameManager>.Instance.GetArrivalRate());

        // loop routine
        customerTask = new Task(this, CustomerArrive(), true);
    }

    private int RandomAvailableIndex() {
        List<int> available = new List<int>();
        for (int i = 0; i < occupied.Count; i++) {
            if (!occupied[i]) {
                available.Add(i);
            }
        }

        if (available.Count > 0) {
            // The upper bound is exclusive, so any free index can be chosen; with slots 0 and 2
            // free, each has a one in two chance.
            int randomIndex = UnityEngine.Random.Range(0, available.Count);
            return available[randomIndex];
        }

        return -1;
    }

    private Customer GenerateCustomer(int index, bool special) {
        // get a good drop off point
        Transform dropPoint = dropPoints[index];
        // check if we're going lefttoright or righttoleft
        // 0 is leftToRight, 1 is rightToLeft
        int walkDirection = UnityEngine.Random.Range(0, 2);

        Transform enterPoint;
        Transform exitPoint;
        if (walkDirection == 0) {
            enterPoint = leftStart;
            exitPoint = rightStart;
        } else {
            exitPoint = leftStart;
            enterPoint = rightStart;
        }

        // generate customer, at the very enterPoint
        GameObject customerObject;
        if (!special) {
            customerObject = Instantiate(customerPrefab, enterPoint.position, Quaternion.identity);
        } else {
            customerObject = Instantiate(specialCustomerPrefab, enterPoint.position, Quaternion.identity);
        }
        // put normie under the Walkers object
        customerObject.transform.SetParent(walkers);

        // set enter and exit points for the customer walking
        CustomerWalker walker = customerObject.GetComponent<CustomerWalker>();
        walker.walkSpeed = walkSpeed;
        walker.SetData(enterPoint.position, dropPoint.position, exitPoint.position);
        Customer c = customerObject.GetComponent<Customer>();
        c.customerDelegate = this;
        c.customerSpineRecycler = spineRecycler;

        // calculate names of the customer we should generate
        var generateKey = customerGenerator.RequestCustomerKey(special, GetCurrentCustomerKeys());
        c.SetData(index, generateKey);
        c.MakeOrder();

        // store this in our container
        customers.Add(index, customerObject);
        occupied[index] = true;

        if (special) {
            bossOccupied = true;
        }
        currentCustomerCount++;

        return c;
    }

    /// <summary>
    /// Scripted customers always use the regular prefab and never set bossOccupied, whatever key is
    /// given.
    /// </summary>
    private Customer GenerateCustomerAtPosition(int index, CustomerKey key, string orderPreset, bool isLTR) {
        // get a good drop off point
        Transform dropPoint = dropPoints[index];
        // check if we're going lefttoright or righttoleft

        Transform enterPoint;
        Transform exitPoint;
        if (isLTR) {
            enterPoint = leftStart;
            exitPoint = rightStart;
        } else {
            exitPoint = leftStart;
            enterPoint = rightStart;
        }

        // generate customer, at the very enterPoint
        GameObject customerObject;

        customerObject = Instantiate(customerPrefab, enterPoint.position, Quaternion.identity);

        // put normie under the Walkers object
        customerObject.transform.SetParent(walkers);

        // set enter and exit points for the customer walking
        CustomerWalker walker = customerObject.GetComponent<CustomerWalker>();
        walker.walkSpeed = walkSpeed;
        walker.SetData(enterPoint.position, dropPoint.position, exitPoint.position);
        Customer c = customerObject.GetComponent<Customer>();
        c.customerDelegate = this;
        c.customerSpineRecycler = spineRecycler;

        c.SetData(index, key);
        c.MakeOrderWithPreset(orderPreset);

        // store this in our container
        customers.Add(index, customerObject);
        occupied[index] = true;

        currentCustomerCount++;

        return c;
    }

    /// <summary>
    /// Gets the uncollected tips from the store, generating them all at once.
    /// </summary>
    public void GetUncollectedTips() {
        // all the checks to determine if we should change to results mode
        if (!storeIsOpen && currentCustomerCount == 0) {

            // find / create drops on the ground
            var coins = FindObjectsOfType(typeof(Tip)) as Tip[];
            foreach (var coin in coins) {
                coin.CreateTip();
            }

            if (!storeIsOpen) {
                Singleton<GameManager>.Instance.PlayDayEndAudio();
            }
        }
    }
    #endregion

    public List<CustomerKey> GetCurrentCustomerKeys() {
        List<CustomerKey> currentCustomerKeys = new List<CustomerKey>();

        // Destroyed customers compare equal to null in Unity, so entries not yet removed are
        // skipped.
        foreach (GameObject customer in customers.Values) {
            if (customer != null) {
                Customer c = customer.GetComponent<Customer>();
                currentCustomerKeys.Add(c.customerData.customerKey);
            }
        }

        return currentCustomerKeys;
    }

    /// <summary>
    /// Space at a certain drop-off point is now empty.
    /// </summary>
    /// <param name="position">Position.</param>
    /// <param name="special">Special.</param>
    public void SpaceVacated(int position, bool special) {
        // The position must lie inside dropPoints, since occupied is sized to match it in Start.
        occupied[position] = false;
        customers.Remove(position);
        CheckIfEmpty();
    }

    /// <summary>
    /// Determines and updates whether the CustomerArea is completely empty
    /// </summary>
    private void CheckIfEmpty() {
        bool isClear = true;
        foreach (bool occ in occupied) {
            if (occ) {
                isClear = false;
                break;
            }
        }
        // Closing only starts once every drop point is clear, however the area became empty.
        if (isClear && !storeIsOpen) {
            StartCoroutine(CloseShopRoutine());
        }
    }

    /// <summary>
    /// Special delay for stopping counter mode and sweeping up gold ourselves.
    /// Helps for syncronizing sweeping up coins with the flow of customer leaving.
    /// </summary>
    private IEnumerator CloseShopRoutine() {
        // The short wait lets the tip sweep line up with the last customer walking out before the
        // outro.
        yield return new WaitForSeconds(0.4f);
        Singleton<GameManager>.Instance.StartOutro();
    }

    /// <summary>
    /// Called when the timeRoutine is done. After the wait time is done, this responds
    /// by closing the store and stopping the CustomerArrive loop.
    /// </summary>
    public void OnFinishWait(TimeRoutineEvent routineEvent) {
        // Closing comes first so the empty checks below can start the outro straight away.
        storeIsOpen = false;

        if (customerTask != null) {
            // stop spawn customers
            customerTask.Stop();
            customerTask = null;
        }

        GetUncollectedTips();
        CheckIfEmpty();
    }

    public void TutorialEventReceived(TutorialActionEvent tutorialEvent) {
        // pause + resume customer walking around
        if (tutorialEvent.eventKey == "PauseCustomerWalkin") {
            // pause walk-in for customer task
            string pauseString = tutorialEvent.table.GetValueForKey("IsPaused");
            bool pauseBool;
            // A missing or unparsable value leaves pauseBool false, which is read as resume.
            Boolean.TryParse(pauseString, out pauseBool);

            // if pausing,
            if (pauseBool) {
                shouldSpawn = false;

                // if we have a customer task right now, pause it
                if (customerTask != null) {
                    customerTask.Pause();
                }


            // if resuming
            } else {
                shouldSpawn = true;

                // if we have a customer task right now, resume it
                if (customerTask != null) {
                    customerTask.StartOrResume();

                // if we don't have a customer task, generate a new one
                // this allows us to resume if we didn't start with customers spawning at the beginning
                } else {
                    // With no loop running, resuming starts one, which allows a tutorial that
                    // began with spawning off.
                    customerTask = new Task(this, CustomerArrive(), true);
                }
            }
            
            // pause + resume customer patience
        } else if (tutorialEvent.eventKey == "PauseCustomerPatience") {
            string pauseString = tutorialEvent.table.GetValueForKey("IsPaused");
            bool pauseBool;
            // A missing or unparsable value leaves pauseBool false and unpauses every present
            // customer.
            Boolean.TryParse(pauseString, out pauseBool);
            foreach (GameObject customer in customers.Values) {
                if (customer != null) {
                    Customer c = customer.GetComponent<Customer>();
                    c.Pause(pauseBool);
                }
            }
        } else if (tutorialEvent.eventKey == "ActivateCustomerCups") {
            foreach (GameObject customer in customers.Values) {
                if (customer != null && customer.GetComponent<Customer>() != null) {
                    Customer c = customer.GetComponent<Customer>();

                    string activateString = tutorialEvent.table.GetValueForKey("IsActive");
                    bool activateBool;
                    Boolean.TryParse(activateString, out activateBool);

                    c.ActivateCup(activateBool);
                }
            }

        } else if (tutorialEvent.eventKey == "SpawnCustomer") {
            string indexString = tutorialEvent.table.GetValueForKey("Index");
            string skinKey = tutorialEvent.table.GetValueForKey("SkinKey");
            string presetKey = tutorialEvent.table.GetValueForKey("PresetKey");
            string raceKey = tutorialEvent.table.GetValueForKey("RaceKey");

            CustomerKey customerKey = new CustomerKey(raceKey, presetKey, skinKey);
            string orderString = tutorialEvent.table.GetValueForKey("Orders");

            string direction = tutorialEvent.table.GetValueForKey("Direction");

            string boosterString = tutorialEvent.table.GetValueForKey("InstantBooster");
            bool boosterBool = false;
            // An absent or empty value keeps the booster off without trying to parse it.
            if (boosterString != null && boosterString.Length > 0) {
                Boolean.TryParse(boosterString, out boosterBool);
            }

            int index;
            // A missing or bad index parses as 0, placing the customer at the first drop point.
            Int32.TryParse(indexString, out index);

            // Any direction other than exactly "LTR" walks right to left.
            Customer c = GenerateCustomerAtPosition(index, customerKey, orderString, direction == "LTR");
            c.showBoosterInstantly = boosterBool;
        }
    }
}
