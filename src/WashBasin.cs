/*
 * Acts as a drop target that takes cleanable mixing or serving cups, charges their discard cost,
 * waits cleaningTime, then cleans and destroys them. Each drop runs its own Clean coroutine, and
 * cleaningCount tracks how many are under way so the bubble particles play from the first drop
 * until the last one finishes. A tutorial event can switch the basin off, after which every drop
 * is refused.
 */
using UnityEngine;
using System.Collections;
using Lanretor.Touch;
using Bribedex;

[RequireComponent(typeof(DropArea))]
public class WashBasin : MonoBehaviour, IDropDelegate {

    [SerializeField]
    private DropArea dropArea;

    public float cleaningTime;
    /// <summary>
    /// Number of Clean coroutines still running; the bubbles stop when it falls back to zero.
    /// </summary>
    private int cleaningCount;
    private bool isAnimating;
    int level;

    [SerializeField]
    ParticleSystem bubbles;
    private ExpenseSpriter expenseSpriter;

    [SerializeField]
    AudioSource audioSource;
    [SerializeField]
    AudioClip startCleanClip;
    [SerializeField]
    AudioClip finishCleanClip;

    private bool isActive = true;

    #region IDropDelegate implementation

    bool IDropDelegate.ShouldAllowDrop(Lanretor.Touch.Draggable draggable)
    {
        if (!isActive) return false;

        // A Cup is checked first, so an object carrying both components is judged only by its Cup;
        // objects with neither are refused.
        Cup cup = draggable.GetComponent<Cup>();
        if (cup != null)
        {
            return cup.IsCleanable();
        }

        ServingCup servCup = draggable.GetComponent<ServingCup>();
        if (servCup != null)
        {
            return servCup.IsCleanable();
        }


        return false;
    }

    void IDropDelegate.DidDrop(Lanretor.Touch.Draggable draggable)
    {
        // The counter rises before the coroutine starts and Clean lowers it at its end, so each
        // drop is counted exactly once each way.
        DidAddCleanable();
        StartCoroutine(Clean(draggable));
    }

    void IDropDelegate.DidRemove(Lanretor.Touch.Draggable draggable)
    {
    }

    void IDropDelegate.OnDropAreaSelect()
    {
    }

    void IDropDelegate.OnDropAreaDeselect()
    {
    }

    #endregion

    void Awake()
    {
        dropArea.dropDelegate = this;
        cleaningCount = 0;
        isAnimating = false;


        ParticleSystemRenderer ps = bubbles.GetComponent<ParticleSystemRenderer>();
        // Fixed sorting order for the bubble particles' renderer.
        ps.sortingOrder = 142;

        // Needs an object tagged ExpenseSpriter in the scene when this wakes.
        expenseSpriter = GameObject.FindGameObjectWithTag("ExpenseSpriter").GetComponent<ExpenseSpriter>();
    }

    void OnEnable()
    {
        Singleton<EventManager>.Instance.AddListener<TutorialActionEvent>(DidReceiveTutorialActionEvent);
    }

    void OnDisable()
    {
        // The manager may already be gone when this is disabled, so removal is skipped if its
        // instance is null.
        if(Singleton<EventManager>.Instance != null)
        {
            Singleton<EventManager>.Instance.RemoveListener<TutorialActionEvent>(DidReceiveTutorialActionEvent);
        }
    }

    void DidReceiveTutorialActionEvent(TutorialActionEvent tutorialEvent)
    {
        if(tutorialEvent.eventKey == "ActivateWashBasin")
        {
            string isActiveString = tutorialEvent.table.GetValueForKey("IsActive");
            bool isActive;
            // A missing or unparsable value leaves isActive false, which turns the basin off.
            bool.TryParse(isActiveString, out isActive);
            SetIsActive(isActive);
        }
    }

    public void SetIsActive(bool isActive)
    {
        this.isActive = isActive;
    }


    private void ShowPrice(float price)
    {
        
    }

    private IEnumerator Clean(Draggable draggable)
    {
        draggable.gameObject.SetActive(false);
        if (draggable != null)
        {
            float price = 0;

            // Both cup kinds count as a wasted drink and charge the cup's own discard cost; any
            // other category charges 0.
            if (draggable.category == "mixingcups")
            {
                Singleton<GameManager>.Instance.DrinkWasWasted();
                Cup cup = draggable.GetComponent<Cup>();
                price = cup.FillData.discardCost;
            }
            else if (draggable.category == "servingcup")
            {  
                Singleton<GameManager>.Instance.DrinkWasWasted();
                ServingCup cup = draggable.GetComponent<ServingCup>();
                price = cup.CupData.discardCost;
                cup.SetIsActive(false); // serving cup is taken away from outside
            }

            audioSource.clip = startCleanClip;
            AudioManager.PlaySFX(audioSource);

            // Shows the charge as text half a unit above the basin, so a price of 2.5 reads -2.5.
            expenseSpriter.MakeExpense("-" + price, this.transform.position + new Vector3(0, 0.5f, 0));
        }

        yield return new WaitForSeconds(cleaningTime);

        if (draggable != null)
        {
            if (draggable.category == "mixingcups")
            {
                Cup cup = draggable.GetComponent<Cup>();
                cup.Clean();
                // Mixing cups are handed back to CupArea by their index before the object is
                // destroyed.
                CupArea.ReturnCup(cup.cupIndex);
            }
            else if (draggable.category == "servingcup")
            {
                draggable.GetComponent<ServingCup>().Clean();
            }
            audioSource.clip = finishCleanClip;
            AudioManager.PlaySFX(audioSource);

            // delete object
            Destroy(draggable.gameObject);
        }


         DidCleanCleanable();
    }

    void DidAddCleanable()
    {
        cleaningCount++;

        // play animation
        if (!isAnimating)
        {
            isAnimating = true;
            bubbles.time = 0;
            bubbles.Play();
        }
    }

    void DidCleanCleanable()
    {
        cleaningCount--;

        // stop animation
        if (cleaningCount == 0)
        {
            isAnimating = false;
            bubbles.Stop();
        }
    }
}
