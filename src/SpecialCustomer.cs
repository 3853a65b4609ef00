/*
 * A customer whose orders need more than one bubble. MakeOrder builds a left and a right bubble,
 * puts thumbnails for the first three orders on the left and the rest on the right, and keeps
 * thumbList, orderList and extraBubble as parallel lists with one entry per thumbnail. After each
 * served cup or snack, CheckOrderBubbleContents refills the left bubble from the right and hides
 * the right bubble once nothing in it is active. Both bubbles stay hidden from MakeOrder until
 * ShowOrdersAndCups, and the bill is doubled on payment.
 */
using UnityEngine;
using Bribedex;
using System.Collections;
using System.Collections.Generic;
using static PotionPunchExtension;

public class SpecialCustomer : Customer {

    [SerializeField] GameObject orderBubbleExtraPrefab;
    private OrderBubble currentBubbleExtra;
    [SerializeField] Transform orderBubbleLeftPosition;
    [SerializeField] Transform orderBubbleRightPosition;

    private int remainingDrinks;
    /// <summary>
    /// Position in orders that WaitToShowNextSnack reads.
    /// </summary>
    private int snackIndex;
    private int ordersInMainBubble;

    /// <summary>
    /// Entry i of thumbList, orderList and extraBubble all describe the same order; extraBubble[i]
    /// is true while that thumbnail sits in the right bubble.
    /// </summary>
    private List<GameObject> thumbList;
    private List<OrderData> orderList;
    private List<bool> extraBubble;

	// Use this for initialization
	void Awake () {
        // Runs the base set-up first, then marks this customer as special.
        base.Awake();
        specialCustomer = true;
	}

    public override void MakeOrder() {
        currentBubble = MakeBubbleLeft();
        currentBubbleExtra = MakeBubbleRight();

        // The full list comes from GameManager for this customer's drink preference, and its
        // length decides how many thumbnails are made.
        orders = GameManager.Instance.GenerateSpecialOrderList(customerData.drinkPreference);

        remainingOrders = orders.Count;

        int cupIndex = 0;

        thumbList = new List<GameObject>();
        orderList = new List<OrderData>();
        extraBubble = new List<bool>();

        for(int i=0; i<orders.Count; ++i) {
            OrderData order = orders[i];
            if(order.Type == OrderType.Cup) {
                DrinkOrderData drinkData = (DrinkOrderData)order;
                // Serving cups are numbered among cup orders only, so orders [snack, cup, cup]
                // give the cups indices 0 and 1.
                GenerateServingCup(cupIndex++, drinkData.CupDetail);

                OrderIndexItem orderIndexItem = new OrderIndexItem();

                GameObject thumbnailObject = Instantiate(cupThumbPrefab);
                DisplayCup thumbnail = thumbnailObject.GetComponent<DisplayCup>();
                thumbnail.SetCupOrderData(drinkData);
                orderIndexItem.thumbnailObject = thumbnailObject;

                // Adding to current bubble
                if(i < 3) {
                    ordersInMainBubble++;
                    currentBubble.AddObjectForKey(thumbnailObject, order);
                    extraBubble.Add(false);
                } else {
                    currentBubbleExtra.AddObjectForKey(thumbnailObject, order);
                    extraBubble.Add(true);
                }
                thumbList.Add(thumbnailObject);
                orderList.Add(order);
                orderIndices.Add(order, orderIndexItem);

            } else if(order.Type == OrderType.Snack) {
                SnackOrderData data = (SnackOrderData)order;
                OrderIndexItem orderIndexItem = new OrderIndexItem();
                GameObject thumbnailObject = Instantiate(snackThumbPrefab);
                SnackDisplay thumbnail = thumbnailObject.GetComponent<SnackDisplay>();
                thumbnail.SetSnackOrderData(data);
                orderIndexItem.thumbnailObject = thumbnailObject;
                // Adding to current bubble
                if(i < 3) {
                    ordersInMainBubble++;
                    currentBubble.AddObjectForKey(thumbnailObject, order);
                    extraBubble.Add(false);
                } else {
                    currentBubbleExtra.AddObjectForKey(thumbnailObject, order);
                    extraBubble.Add(true);
                }
                thumbList.Add(thumbnailObject);
                orderList.Add(order);
                orderIndices.Add(order, orderIndexItem);
            }

        }

        // Ensure that it is hidden
        currentBubble.HideInstantly();
        currentBubbleExtra.HideInstantly();
        cupPositions[0].parent.gameObject.SetActive(false);

        orderWasMade = true;
    }



    /// <summary>
    /// Adds the snack's thumbnail to the right bubble and registers it in orderIndices, but not in
    /// the parallel lists, so CheckOrderBubbleContents never moves it.
    /// </summary>
    private void OrderNewSnack(SnackOrderData orderData) {
        OrderIndexItem orderIndexItem = new OrderIndexItem();
        GameObject thumbnailObject = Instantiate(snackThumbPrefab);
        SnackDisplay thumbnail = thumbnailObject.GetComponent<SnackDisplay>();
        thumbnail.SetSnackOrderData(orderData);
        orderIndexItem.thumbnailObject = thumbnailObject;

        currentBubbleExtra.AddObjectForKey(thumbnailObject, orderData);

        orderIndices.Add(orderData, orderIndexItem);

    }

    /// <summary>
    /// Converts the anchor's world position to viewport coordinates from 0 to 1, then to an offset
    /// from the canvas centre. For a 1920 by 1080 canvas, viewport (0.75, 0.5) gives (1440 - 960,
    /// 540 - 540) = (480, 0).
    /// </summary>
    private OrderBubble MakeBubbleLeft() {
        // Set up new bubble for order
        GameObject bubble = Instantiate(orderBubblePrefab);
        bubble.transform.SetParent(GameManager.Instance.WorldCanvas.transform);
        bubble.transform.localScale = Vector3.one;
        RectTransform rect = (RectTransform)bubble.transform;
        Canvas canvas = GameManager.Instance.WorldCanvas;
        RectTransform refSize = (RectTransform)canvas.transform;
        Vector2 vpPos = Camera.main.WorldToViewportPoint(orderBubbleLeftPosition.transform.position);
        Vector2 newLoc = new Vector2(vpPos.x * refSize.sizeDelta.x - refSize.sizeDelta.x*0.5f,
                                     vpPos.y * refSize.sizeDelta.y - refSize.sizeDelta.y*0.5f);
        rect.anchoredPosition = newLoc;

        return bubble.GetComponent<OrderBubble>();
    }
    /// <summary>
    /// Same placement as MakeBubbleLeft, using the extra bubble prefab and the right anchor.
    /// </summary>
    private OrderBubble MakeBubbleRight() {
        // Set up new bubble for order
        GameObject bubble = Instantiate(orderBubbleExtraPrefab);
        bubble.transform.SetParent(GameManager.Instance.WorldCanvas.transform);
        bubble.transform.localScale = Vector3.one;
        RectTransform rect = (RectTransform)bubble.transform;
        Canvas canvas = GameManager.Instance.WorldCanvas;
        RectTransform refSize = (RectTransform)canvas.transform;
        Vector2 vpPos = Camera.main.WorldToViewportPoint(orderBubbleRightPosition.transform.position);
        Vector2 newLoc = new Vector2(vpPos.x * refSize.sizeDelta.x - refSize.sizeDelta.x*0.5f,
                                     vpPos.y * refSize.sizeDelta.y - refSize.sizeDelta.y*0.5f);
        rect.anchoredPosition = newLoc;

        return bubble.GetComponent<OrderBubble>();
    }

    public override void ShowOrdersAndCups() {
        // Patience restarts at its maximum when the orders are shown, not when they were made.
        Patience = customerData.maxPatience;
        currentBubble.Show();
        currentBubbleExtra.Show();
        RectTransform rect = (RectTransform)currentBubble.transform;
        RectTransform rectExtra = (RectTransform)currentBubbleExtra.transform;

        Canvas canvas = GameManager.Instance.WorldCanvas;
        RectTransform refSize = (RectTransform)canvas.transform;
        // Positions are worked out again here, so the bubbles follow the anchors' screen positions
        // at show time rather than at MakeOrder.
        Vector2 vpPos = Camera.main.WorldToViewportPoint(orderBubbleLeftPosition.transform.position);
        Vector2 newLoc = new Vector2(vpPos.x * refSize.sizeDelta.x - refSize.sizeDelta.x*0.5f,
                                     vpPos.y * refSize.sizeDelta.y - refSize.sizeDelta.y*0.5f);
        rect.anchoredPosition = newLoc;
        Vector2 vpPosExtra = Camera.main.WorldToViewportPoint(orderBubbleRightPosition.transform.position);
        Vector2 newLocExtra = new Vector2(vpPosExtra.x * refSize.sizeDelta.x - refSize.sizeDelta.x*0.5f,
                                          vpPosExtra.y * refSize.sizeDelta.y - refSize.sizeDelta.y*0.5f);
        rectExtra.anchoredPosition = newLocExtra;

        cupPositions[0].parent.gameObject.SetActive(true);
        int indexCount = 0;
        // Only the first three serving cups are shown. Each non-null cup starts at the customer's
        // position and moves to its slot, with delays of 0, 0.1 and 0.2 seconds counted over shown
        // cups only, so a missing cup leaves no gap in the timing.
        for(int i=0; i<3; ++i) {
            ServingCup cup = servingCups[i];
            if(cup != null) {
                cup.transform.position = this.transform.position;
                StartCoroutine(ShowCup(cup.gameObject, cupPositions[i].transform.position, indexCount * 0.1f));
                indexCount++;
            }
        }

        // The patience countdown starts only when updatePatience is set.
        if(updatePatience) {
            _patienceTask.StartOrResume();
        }

        // From here on the customer accepts served orders.
        canReceiveOrder = true;
        audioSource.clip = customerData.voiceSet.orderVoice;
        audioSource.time = 0;
        AudioManager.PlaySFX(audioSource);
    }

    public override void HideBubble() {
        currentBubble.Hide();
        currentBubbleExtra.Hide();
    }

    public override void DestroyBubble() {
        Destroy(currentBubble.gameObject);
        Destroy(currentBubbleExtra.gameObject);
    }

    public override void LeavePay() {
        Vector3 pos = new Vector3(cupPositions[0].position.x,
                                  cupPositions[0].position.y,
                                  cupPositions[0].position.z);
        GameObject tipObject = Instantiate(tipPrefab, pos, Quaternion.identity);
        // Calculate tip percentage
        int satisfaction = customerData.SatisfactionRatingForPatience(Patience);

        // A special customer's bill is doubled before the tip is created. The tip cash is the tip
        // value at the satisfaction rating plus the current tip bonus; for example, a value of 5
        // and a bonus of 2 give 7.
        currentBill *= 2;

        float rawCash = customerData.tipValues.GetFloatForLevel(satisfaction);
        float tipBonus = GameManager.Instance.GetCurrentTipBonus();
        float cash = rawCash + tipBonus;

        Debug.Log("WILL LEAVE PAYMENT: " + satisfaction + " " + cash);

        Tip tip = tipObject.GetComponent<Tip>();

        tip.SetValue(currentBill, cash, satisfaction);
        tip.controller = this;

    }

    /// <summary>
    /// Each override runs the base handling first and then rebalances the two bubbles.
    /// </summary>
    public override void ProcessOrderCup(OrderData data, int tablePosition) {
        base.ProcessOrderCup(data, tablePosition);
        CheckOrderBubbleContents();
    }
    public override void ProcessOrderSnack(OrderData data) {
        base.ProcessOrderSnack(data);
        CheckOrderBubbleContents();
    }

    /// <summary>
    /// Counts thumbnails still active in the left bubble and, when fewer than three remain, moves
    /// one over from the right. The right bubble is counted after that move, so it hides as soon as
    /// its last active thumbnail is moved or served. Example: with 2 active on the left and 1 on
    /// the right, that one moves, the right count becomes 0, and the right bubble hides.
    /// </summary>
    public void CheckOrderBubbleContents() {
        int activeInMainBubble = 0;
        int activeInExtraBubble = 0;
        for(int i = 0; i < thumbList.Count; ++i) {
            if(thumbList[i].activeInHierarchy && !extraBubble[i]) {
                activeInMainBubble++;
            }
        }
        // At most one thumbnail moves per call, so if two left-bubble orders finish between calls,
        // only one gap is filled.
        if(activeInMainBubble < 3) {
            MoveOrderToMainBubble();
        }
        for(int i = 0; i < thumbList.Count; ++i) {
            if(thumbList[i].activeInHierarchy && extraBubble[i]) {
                activeInExtraBubble++;
            }
        }
        if(activeInExtraBubble == 0) {
            currentBubbleExtra.Hide();
        }
    }

    /// <summary>
    /// Scans from the end, so the last active thumbnail still in the right bubble moves first, and
    /// inactive ones stay where they are. Clearing extraBubble[i] keeps the parallel lists in step
    /// with the thumbnail's new bubble.
    /// </summary>
    public void MoveOrderToMainBubble() {
        for(int i = thumbList.Count - 1; i >= 0; --i) {
            if(extraBubble[i] && thumbList[i].activeInHierarchy) {
                currentBubble.AddObjectForKey(thumbList[i], orderList[i]);
                ordersInMainBubble++;
                extraBubble[i] = false;
                break;
            }
        }

    }

    /// <summary>
    /// Hides the right bubble, waits two seconds, then shows it with the order at snackIndex. That
    /// order must be a SnackOrderData, or the cast throws InvalidCastException. Nothing happens
    /// after the wait once snackIndex has reached the end of orders.
    /// </summary>
    IEnumerator WaitToShowNextSnack() {
        currentBubbleExtra.Hide();
        yield return new WaitForSeconds(2);
        if(snackIndex < orders.Count) {
            currentBubbleExtra.Show();
            OrderNewSnack((SnackOrderData)orders[snackIndex]);
        }
    }

}
