/*
 * Snaps a horizontal ScrollRect's content to whole pages. Enable lays out the content's children,
 * counts the active ones and records one snap position per child. The other methods rely on that
 * setup, and source must be set first because Enable already notifies it. Drags, buttons and touch
 * swipes all end by setting _lerp_target and _lerp. Update then eases the content there,
 * refreshing the pagination toggles and telling source the current page. A quick drag or swipe
 * moves exactly one page from where it began; a slower one snaps to the nearest page.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using TalnoRa.Constants;

[RequireComponent(typeof(ScrollRect))]
public class ScrollRectSnap : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// Set from the ScrollRect's content in Enable; every page is a child of it.
    /// </summary>
    private Transform _screensContainer;
    /// <summary>
    /// The count of active children, refreshed by AdjustScreens. It bounds page navigation, while
    /// _positions holds one entry per child, active or not.
    /// </summary>
    private int _screens = 1;
    private int _startingScreen = 1;

    /// <summary>
    /// While this is true, Update adds one to _fastSwipeCounter each frame, so the counter measures
    /// a drag's length in frames rather than seconds. _fastSwipeTarget is the largest frame count
    /// that can still be a fast swipe.
    /// </summary>
    private bool _fastSwipeTimer = false;
    private int _fastSwipeCounter = 0;
    private int _fastSwipeTarget = 30;

    public bool UseFastSwipe = true;

    /// <summary>
    /// The minimum horizontal travel of the content, in its local units, for a quick drag to count
    /// as a fast swipe.
    /// </summary>
    public int FastSwipeThreshold = 100;

    /// <summary>
    /// Set again at each drag end, so the first OnDrag of the next drag re-runs the begin
    /// bookkeeping.
    /// </summary>
    private bool _startDrag = true;

    private Vector3 _startPosition = new Vector3();

    /// <summary>
    /// Content local positions that bring each page into view, filled in Enable.
    /// </summary>
    private List<Vector3> _positions;
    private ScrollRect _scroll_rect;
    /// <summary>
    /// While _lerp is true, Update moves the content toward _lerp_target each frame; clearing _lerp
    /// stops the motion where it is.
    /// </summary>
    private Vector3 _lerp_target;
    private bool _lerp;
    private int _containerSize;

    [Tooltip("The gameobject that contains toggles which suggest pagination. (optional)")]
    public GameObject Pagination;
    [Tooltip("Button to go to the next page. (optional)")]
    public GameObject NextButton;
    [Tooltip("Button to go to the previous page. (optional)")]
    public GameObject PrevButton;

    /// <summary>
    /// The page index captured at drag start. The swipe commands step from it rather than from the
    /// live position, which the drag has already moved.
    /// </summary>
    private int _currentScreen;

    public IScrollSnap source;

    void Start()
    {
    }

    /// <summary>
    /// Has to be called from outside, since Start is empty. Page layout comes first, then the
    /// active count that the starting scroll position and the navigation limits depend on, then the
    /// snap positions.
    /// </summary>
    public void Enable()
    {
        _scroll_rect = gameObject.GetComponent<ScrollRect>();
        _screensContainer = _scroll_rect.content;

        DistributePages();

        AdjustScreens();

        _lerp = false;

        _positions = new List<Vector3>();
        float gridX = 0f;
        // Requires a GridLayoutGroup on the content. Its cell width, not the screen width used by
        // DistributePages, sets the spacing between snap positions.
        gridX = gameObject.GetComponent<ScrollRect>().content.GetComponent<GridLayoutGroup>().cellSize.x;


        if (_screens > 0)
        {
            // For example, with the content at x = 0 and a cell width of 800, three children give
            // x = 0, -800 and -1600, so the content moves left to reveal later pages.
            for (int i = 0; i < _screensContainer.childCount; i++)
            {
                Vector3 pos = new Vector3(_screensContainer.localPosition.x - gridX * i, _screensContainer.localPosition.y, _screensContainer.localPosition.z);
                _positions.Add(pos);
            }
        }
        // A single active page starts at 0; with _startingScreen 1 the start is always the first page.
        _scroll_rect.horizontalNormalizedPosition = _screens > 1 ? (float) (_startingScreen - 1) / (float) (_screens - 1) : 0f;
        _containerSize = (int) _screensContainer.gameObject.GetComponent<RectTransform>().offsetMax.x;

        // Marks the starting page's toggle and reports that page to source straight away.
        ChangeBulletsInfo(CurrentScreen());
        ChangeScreen(CurrentScreen());
        // Unity's bool check on the object skips a button left unassigned; an assigned one needs a
        // Button component.
        if (NextButton)
        {
            NextButton.GetComponent<Button>().onClick.AddListener(() => { NextScreen(); });
        }
        if (PrevButton)
        {
            PrevButton.GetComponent<Button>().onClick.AddListener(() => { PreviousScreen(); });
        }
    }

    /// <summary>
    /// Counts only children whose own active flag is set. A deactivated page is left out of
    /// _screens but still has a snap position.
    /// </summary>
    public void AdjustScreens()
    {
        _screens = 0;
        foreach (Transform trans in _screensContainer)
        {
            if (trans.gameObject.activeSelf)
            {
                _screens++;
            }
        }
    }
    
    void Update()
    {
        if (_lerp)
        {
            // Each frame closes a fixed share of the remaining distance (10 × deltaTime, about a
            // sixth at 60 fps). The approach therefore slows near the target and is cut off once
            // within 0.005.
            _screensContainer.localPosition = Vector3.Lerp(_screensContainer.localPosition, _lerp_target, 10 * Time.deltaTime);
            if (Vector3.Distance(_screensContainer.localPosition, _lerp_target) < 0.005f)
            {
                _lerp = false;
            }

            // Within 10 units the page counts as reached. This branch runs on every such frame
            // until _lerp clears, so source.ChangeScreen can receive the same index several times
            // in a row.
            if (Vector3.Distance(_screensContainer.localPosition, _lerp_target) < 10f)
            {
                ChangeBulletsInfo(CurrentScreen());
                ChangeScreen(CurrentScreen());
            }
        }

        if (_fastSwipeTimer)
        {
            _fastSwipeCounter++;
        }
    }

    public void GoToScreen(int index)
    {
        // Pages count from 0 and only the upper bound is checked. The toggles and source update
        // only once Update brings the content within 10 units.
        if (index < _screens)
        {
            _lerp = true;
            _lerp_target = _positions[index];
        }
    }

    public void NextScreen()
    {
        // Steps from the page nearest the live content position, so pressing during a snap moves
        // on from wherever the content is now. The toggles and source are updated at once instead
        // of waiting for Update.
        if (CurrentScreen() < _screens - 1)
        {
            _lerp = true;
            _lerp_target = _positions[CurrentScreen() + 1];
            ChangeBulletsInfo(CurrentScreen() + 1);
            ChangeScreen(CurrentScreen() + 1);
        }
    }

    public void PreviousScreen()
    {
        // Mirrors NextScreen and does nothing on the first page.
        if (CurrentScreen() > 0)
        {
            _lerp = true;
            _lerp_target = _positions[CurrentScreen() - 1];
            ChangeBulletsInfo(CurrentScreen() - 1);
            ChangeScreen(CurrentScreen() - 1);
        }
    }

    private void NextScreenCommand()
    {
        // Steps from the page the content was on when the drag began. A drag can already have
        // moved the content closer to the neighbour, and stepping from the live nearest page would
        // then skip one.
        if (_currentScreen < _screens - 1)
        {
            _lerp = true;
            _lerp_target = _positions[_currentScreen + 1];
            ChangeBulletsInfo(_currentScreen + 1);
            ChangeScreen(_currentScreen + 1);
        }
    }

    private void PrevScreenCommand()
    {
        if (_currentScreen > 0)
        {
            _lerp = true;
            _lerp_target = _positions[_currentScreen - 1];
            ChangeBulletsInfo(_currentScreen - 1);
            ChangeScreen(_currentScreen - 1);
        }
    }

    /// <summary>
    /// Returns the snap position nearest to start by full 3D distance. The first of equal
    /// candidates wins, and Vector3.zero comes back when there are no positions.
    /// </summary>
    private Vector3 FindClosestFrom(Vector3 start, List<Vector3> positions)
    {
        Vector3 closest = Vector3.zero;
        float distance = Mathf.Infinity;

        foreach (Vector3 position in _positions)
        {
            if (Vector3.Distance(start, position) < distance)
            {
                distance = Vector3.Distance(start, position);
                closest = position;
            }
        }
        
        return closest;
    }

    /// <summary>
    /// Compares only x. With content at x = -500 and positions 0, -800 and -1600, the result is
    /// index 1, which is 300 away against 500 and 1100. Ties go to the lower index, and an empty
    /// list gives 0.
    /// </summary>
    public int CurrentScreen()
    {
        //Find where scrolling ended up at end of drag
        float point = _screensContainer.gameObject.GetComponent<RectTransform>().localPosition.x;
        //Find the closest snap point
        float closest = Mathf.Infinity;
        int closestIndex = 0;

        for (int i = 0; i < _positions.Count; i++)
        {
            float dif = Mathf.Abs(point - _positions[i].x);

            if (dif < closest)
            {
                closest = dif;
                closestIndex = i;
            }
        }

        return closestIndex;
    }

    private void ChangeBulletsInfo(int currentScreen)
    {
        if (Pagination)
        {
            // Each Pagination child must hold a Toggle. Only the child whose sibling index equals
            // currentScreen is turned on, so an index past the last toggle leaves them all off.
            for (int i = 0; i < Pagination.transform.childCount; i++)
            {
                Pagination.transform.GetChild(i).GetComponent<Toggle>().isOn = (currentScreen == i) ? true : false;
            }
        }
    }

    void DistributePages()
    {
        int offset = 0;
        // Pages are spaced one Screen.width apart in pixels, starting at 0. Three children on a
        // 1080-pixel screen sit at 0, 1080 and 2160.
        int width = Screen.width;

        int containerWidth = 0;
        int lastOffset = 0;
        for (int i = 0; i < _screensContainer.transform.childCount; i++)
        {
            RectTransform child = _screensContainer.transform.GetChild(i).gameObject.GetComponent<RectTransform>();
            lastOffset = offset + i * width;
            child.anchoredPosition = new Vector2(lastOffset, 0);
            // Every page takes the size delta of this ScrollRect's own RectTransform.
            child.sizeDelta = new Vector2(gameObject.GetComponent<RectTransform>().sizeDelta.x, gameObject.GetComponent<RectTransform>().sizeDelta.y);
        }

        // offset is 0, so the width equals the last page's start (2160 in the example), which
        // becomes the content's right-edge offset.
        containerWidth = lastOffset + offset * -1;
        _screensContainer.GetComponent<RectTransform>().offsetMax = new Vector2(containerWidth, 0);
    }

    private void ChangeScreen(int position)
    {
        // source must be assigned before the first page change.
        source.ChangeScreen(position);
    }
    
    public int GetScreenCount()
    {
        return _screens;
    }

    #region DRAG

    public void OnBeginDrag(PointerEventData eventData)
    {
        Debug.Log("begin drag " + Time.time);
        // Records the starting content position and resets the frame counter that OnEndDrag uses
        // to judge a fast swipe.
        _startPosition = _screensContainer.localPosition;
        _fastSwipeCounter = 0;
        _fastSwipeTimer = true;
        _currentScreen = CurrentScreen();
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        Debug.Log("end drag " + Time.time);
		_startDrag = true;
        Debug.Log("drag x start: " + _startPosition.x + ", drag x end: " + _screensContainer.localPosition.x);
        // A scroll rect that does not scroll horizontally gets no snapping on release.
        if (_scroll_rect.horizontal)
        {
            if (UseFastSwipe)
            {
                fastSwipe = false;
                _fastSwipeTimer = false;
                // A fast swipe needs speed and distance: at most 30 frames and more than
                // FastSwipeThreshold units of x travel. Content starting at x = 0 and released at
                // x = -150 after 20 frames qualifies. Since start minus end is positive (the
                // content moved left), it goes to the next page.
                if (_fastSwipeCounter <= _fastSwipeTarget)
                {
                    if (Mathf.Abs(_startPosition.x - _screensContainer.localPosition.x) > FastSwipeThreshold)
                    {
                        fastSwipe = true;
                    }
                }
                if (fastSwipe)
                {
                    Debug.Log("swipe 1");
                    if (_startPosition.x - _screensContainer.localPosition.x > 0)
                    {
                        Debug.Log("next screen");
                        NextScreenCommand();
                    }
                    else
                    {
                        Debug.Log("prev screen");
                        PrevScreenCommand();
                    }
                }
                else
                {
                    Debug.Log("swipe 3");
                    // A drag that was too slow or too short settles on the nearest page instead of
                    // changing page.
                    _lerp = true;
                    _lerp_target = FindClosestFrom(_screensContainer.localPosition, _positions);
                }
            }
            else
            {
                // With fast swipes off, every release snaps to the nearest page.
                _lerp = true;
                _lerp_target = FindClosestFrom(_screensContainer.localPosition, _positions);
            }
        }
    }



    public void OnDrag(PointerEventData eventData)
    {
        // Stops any running snap so the easing in Update does not pull against the finger.
        _lerp = false;
        // The first OnDrag after each release re-runs OnBeginDrag, which resets the start position
        // and frame counter at that point.
        if (_startDrag)
        {
            OnBeginDrag(eventData);
            _startDrag = false;
        }
    }

    #endregion

    #region Swipe Gestures
    float fingerStartTime = 0f;
    Vector2 fingerStartPos = Vector2.zero;

    bool isSwipe = false;
    float minSwipeDist = 20;
    /// <summary>
    /// Compared against Time.time differences, which are in seconds, so a swipe may last up to 100
    /// seconds; minSwipeDist is in screen pixels.
    /// </summary>
    float maxSwipeTime = 100f;

    int touchDetect = 0;

    bool fastSwipe = false;

    public void CheckTouch()
    {
        if (Input.touchCount > 0)
        {
            foreach (Touch touch in Input.touches)
            {
                switch (touch.phase)
                {
                    case TouchPhase.Began:
                        /* this is a new touch */
                        isSwipe = true;
                        fingerStartTime = Time.time;
                        fingerStartPos = touch.position;
                        break;

                    case TouchPhase.Canceled:
                        /* The touch is being canceled */
                        isSwipe = false;
                        break;

                    case TouchPhase.Ended:
                        /* The touch has ended */
                        float gestureTime = Time.time - fingerStartTime;
                        float gestureDist = (touch.position - fingerStartPos).magnitude;

                        // A swipe needs a Began touch with no Canceled phase after it and more
                        // than 20 pixels of travel. Other touches fall to the snap-back branch.
                        if (isSwipe && gestureTime < maxSwipeTime && gestureDist > minSwipeDist)
                        {
                            Vector2 direction = touch.position - fingerStartPos;
                            Vector2 swipeType = Vector2.zero;

                            // The larger axis wins, so finger travel of (60, -40) counts as a
                            // rightward horizontal swipe.
                            if (Mathf.Abs(direction.x) > Mathf.Abs(direction.y))
                            {
                                // the swipe is horizontal:
                                swipeType = Vector2.right * Mathf.Sign(direction.x);
                            }
                            else
                            {
                                // the swipe is vertical:
                                swipeType = Vector2.up * Mathf.Sign(direction.y);
                            }

                            // A finger moving right drags the content toward earlier pages, so it
                            // goes to the previous page, and leftward goes to the next. Like a
                            // drag, it steps from _currentScreen as last set by OnBeginDrag.
                            // touchDetect records -1 for previous and 1 for next.
                            if (swipeType.x != 0.0f)
                            {
                                if (swipeType.x > 0.0f)
                                {
                                    // MOVE RIGHT
                                    PrevScreenCommand();
                                    touchDetect = -1;
                                }
                                else
                                {
                                    // MOVE LEFT
                                    NextScreenCommand();
                                    touchDetect = 1;
                                }
                            }
                            else
                            {
                                //SNAP BACK
                                _lerp = true;
                                // A vertical swipe never changes page; it only settles the content
                                // on the nearest one.
                                _lerp_target = FindClosestFrom(_screensContainer.localPosition, _positions);
                            }
                        }
                        else
                        {
                            _lerp = true;
                            _lerp_target = FindClosestFrom(_screensContainer.localPosition, _positions);
                        }
                        break;
                }
            }
        }
    }
    #endregion
}
