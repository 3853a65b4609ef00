/*
 * ScrollRect that can move its content by itself. When shouldAutoScroll is set, Start runs Scroll,
 * which moves the content every frame along scrollDirection at scrollSpeed. With autoCycle, the
 * content waits at the end it is moving toward and then jumps back to the opposite end. Beginning
 * a drag stops the coroutine, and ending a drag restarts it after autoScrollWait seconds.
 * scrollRoutine holds the running coroutine so it can be stopped before a new one starts.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.EventSystems;

public class AutoScrollRect : ScrollRect {
    public bool shouldAutoScroll;
    public bool autoCycle;
    public Coroutine scrollRoutine;
    
    public float autoScrollWait = 1f;

    public Vector2 scrollDirection = Vector2.up;
    public float scrollSpeed = 1;

    /// <summary>
    /// Countdown shared by both axes. It decreases only while the content sits at an end and is
    /// reset to autoCycleWaitDuration after each jump. It starts at 2, so the first wait can differ
    /// from later ones.
    /// </summary>
    private float autocycleWaitTime = 2f;
    public float autoCycleWaitDuration = 1f;

    protected override void Start()
    {
        base.Start();
        if (shouldAutoScroll)
            scrollRoutine = StartCoroutine(Scroll());
    }

    public IEnumerator Scroll(float waitTime = 0) {
        yield return new WaitForSeconds(waitTime);
        while(true) {
            // Moves anchoredPosition directly. A positive y moves the content up, which drives
            // verticalNormalizedPosition toward 0.
            content.anchoredPosition += scrollDirection * Time.deltaTime * scrollSpeed;

            if(autoCycle) {
                // An end counts as reached within 0.002 of it in the direction of travel. Example:
                // scrolling with y > 0 at a vertical position of 0.001 makes the countdown run.
                if((verticalNormalizedPosition < 0.002f && scrollDirection.y > 0) || 
                    (verticalNormalizedPosition > 0.998f && scrollDirection.y < 0) || 
                    (horizontalNormalizedPosition < 0.002f && scrollDirection.x > 0) || 
                    (horizontalNormalizedPosition > 0.998f && scrollDirection.x < 0)) {

                    autocycleWaitTime -= Time.deltaTime;
                }
            }

            //resets
            if(vertical && autoCycle) {
                // Once the wait at the bottom is used up, the content jumps to the top (1) and the
                // countdown restarts.
                if(verticalNormalizedPosition < 0.002f && scrollDirection.y > 0 && autocycleWaitTime <= 0) {
                    verticalNormalizedPosition = 1;
                    autocycleWaitTime = autoCycleWaitDuration;
                }
                
                if(verticalNormalizedPosition > 0.998f && scrollDirection.y < 0 && autocycleWaitTime <= 0)
                {
                    verticalNormalizedPosition = 0;
                    autocycleWaitTime = autoCycleWaitDuration;
                }
            }

            if(horizontal && autoCycle) {
                if (horizontalNormalizedPosition < 0.002f && scrollDirection.x > 0 && autocycleWaitTime <= 0) { 
                    horizontalNormalizedPosition = 1; 
                    autocycleWaitTime = autoCycleWaitDuration;
                }
                
                if (horizontalNormalizedPosition > 0.998f && scrollDirection.x < 0 && autocycleWaitTime <= 0)
                {
                    horizontalNormalizedPosition = 0;
                    autocycleWaitTime = autoCycleWaitDuration;
                }
            }
            
            yield return null;
        }
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        Debug.Log("BEGIN DRAG");
        base.OnBeginDrag(eventData);
        if (scrollRoutine != null)
        {
            StopCoroutine(scrollRoutine);
            scrollRoutine = null;
        }
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        Debug.Log("DID DRAG");
        base.OnEndDrag(eventData);

        // Any running routine is stopped first so that two Scroll coroutines never move the
        // content at once.
        if (scrollRoutine != null)
        {
            StopCoroutine(scrollRoutine);
            scrollRoutine = null;
        }

        if (shouldAutoScroll)
            scrollRoutine = StartCoroutine(Scroll(autoScrollWait));
    }
}
