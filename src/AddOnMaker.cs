/*
 * Acts as a refillable jar or sack that hands out add-ons. A press spawns an AddOn at the pointer
 * and forwards drag input to its Draggable, which reports back through DidDrop or DidFailDrop.
 * Each successful drop uses one unit, updates the fill sprite and, at zero, tells the Refiller it
 * is empty. A press on an empty maker runs Refill, which charges the restock cost, fills in four
 * timed steps and then re-enables dragging. SetAddOnDetail must run before use, because capacity
 * and fill graphics come from the detail.
 */
using UnityEngine;
using System.Collections;
using Lanretor.AssetLoader;
using Lanretor.Touch;

public class AddOnMaker : MonoBehaviour, IDraggableDelegate, IGenericButtonDelegate, IRefillable
{
    public GameObject addOnPrefab;

    private string addOnKey;
    private AddOnDetail detail;

    [SerializeField] private SpriteRenderer addOnImage;
    [SerializeField] private SpriteRenderer containerImage;
    [SerializeField] private SpriteRenderer capImage;
    [SerializeField] private SpriteRenderer designImage;

    private Vector3 screenPoint;

    private GameObject addOn;
    public int posIndex;
    public string category;

    [SerializeField] private int currentAmount;
    private int maxFill;
    private float restockDuration;
    private float restockCost;

    private FillLevel currentLevel;
    public Coroutine refillRoutine;

    [SerializeField] private SpriteRenderer fillRenderer;
    [SerializeField] private Refiller refiller;

    private AddOnBottle container;
    public CondimentJar jar;
    public GarnishSack sack;

    public GenericButton button;
    private ExpenseSpriter expenseSpriter;

    [SerializeField] private AudioSource audioSource;
    [SerializeField] private AudioClip useAudio;
    [SerializeField] private AudioClip emptyAudio;
    [SerializeField] private AudioClip restockStartAudio;
    [SerializeField] private AudioClip restockDuringAudio;
    [SerializeField] private AudioClip restockFinishAudio;

    private Draggable addOnDraggable;

    public bool canMake = true;
    private bool canDrag = true;


    void IDraggableDelegate.DidDrop(Draggable draggable)
    {
        // A successful drop consumes one unit, and CheckIfEmpty(true) then plays the empty sound
        // if that was the last one.
        currentAmount--;
        audioSource.clip = useAudio;
        AudioManager.PlaySFX(audioSource);
        UpdateFillGraphic();
        CheckIfEmpty(true);
        addOnDraggable = null;
    }

    void IDraggableDelegate.DidFailDrop(Draggable draggable)
    {
        // A failed drop destroys the spawned item, so nothing is consumed, and Unity then reports
        // addOn as null so the next press can spawn again.
        Destroy(addOn);
        addOnDraggable = null;
    }

    public void Awake()
    {
        button.buttonDelegate = this;
        refiller.refillable = this;
        refiller.sortOrder = 302;
        // Finds the ExpenseSpriter by tag once, and Refill uses it to show the restock cost.
        expenseSpriter = GameObject.FindGameObjectWithTag("ExpenseSpriter").GetComponent<ExpenseSpriter>();
    }

    public void SetAddOnDetail(AddOnDetail detail)
    {
        this.detail = detail;
        this.addOnKey = detail.key;
        if (detail.type == AddOnType.Condiment)
        {
            Sprite jarsprite = AssetLoader.Instance.ObjectForKey<Sprite>(jar.jarSprite, typeof(Sprite));
            // Each jar gets a band of ten orders: 120 + 10 × posIndex, plus 0 to 3 for the jar,
            // fill, cap and design, e.g. posIndex 2 gives 140, 141, 142 and 143.
            containerImage.sortingOrder = 120 + 10 * posIndex;
            containerImage.sprite = jarsprite;
            fillRenderer.sortingOrder = 120 + 10 * posIndex + 1;

            jarsprite = AssetLoader.Instance.ObjectForKey<Sprite>(jar.coverSprite, typeof(Sprite));
            capImage.sortingOrder = 120 + 10 * posIndex + 2;
            capImage.sprite = jarsprite;

            jarsprite = AssetLoader.Instance.ObjectForKey<Sprite>(detail.containerDesign.assetName, typeof(Sprite));
            designImage.sortingOrder = 120 + 10 * posIndex + 3;
            designImage.sprite = jarsprite;
        }
        else
        {
            Sprite sackSprite = AssetLoader.Instance.ObjectForKey<Sprite>(sack.sackSprite, typeof(Sprite));
            // Sacks reverse the order with 1 - posIndex, so posIndex 0 gets 130 and posIndex 1
            // gets 120, and sacks set no cap or design sprite.
            containerImage.sortingOrder = 120 + 10 * (1 - posIndex);
            containerImage.sprite = sackSprite;
            fillRenderer.sortingOrder = 120 + 10 * (1 - posIndex) + 1;
        }
        maxFill = (int)detail.parameters.capacity;
        restockDuration = detail.parameters.restockTime;
        restockCost = detail.parameters.restockCost;

        GetComponent<BoxCollider2D>().offset = detail.colliderOffset;
        GetComponent<BoxCollider2D>().size = detail.colliderSize;
        refiller.Initialize();
    }


    private void CheckIfEmpty(bool justEmptied)
    {
        if (currentAmount <= 0)
        {
            if (justEmptied)
            {
                audioSource.clip = emptyAudio;
                AudioManager.PlaySFX(audioSource);
            }

            refiller.Empty();
        }
    }

    private void OnMouseDown()
    {
        // Spawning needs no add-on already held, stock left, no refill running (canDrag) and touch
        // permission for this category.
        if (addOn == null && currentAmount > 0 && canDrag && canMake && TouchManager.AllowTouches && TouchManager.AllowCategoryTouch(category))
        {
            screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
            // Keeps the maker's depth from the camera, so the item appears at the pointer in the
            // maker's plane.
            Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
            addOn = Instantiate(addOnPrefab, pos, Quaternion.identity);
            AddOn script = addOn.GetComponent<AddOn>();
            script.SetAddOnData(detail.Data());
            script.SetRect(detail.rectOffset, detail.rectSize);
            script.SetSprite(AssetLoader.Instance.ObjectForKey<Sprite>(detail.thumbnail.assetName, typeof(Sprite)));
            addOnDraggable = addOn.GetComponent<Draggable>();
            addOnDraggable.isDraggable = true;
            addOnDraggable.draggableDelegate = this;
            addOnDraggable.OnMouseDown();
        }
        else
            addOn = null;
    }

    private void OnMouseDrag()
    {
        if (addOn != null && canMake && TouchManager.AllowTouches && TouchManager.AllowCategoryTouch(category))
        {
            addOnDraggable.OnMouseDrag();
        }
    }

    private void OnMouseUp()
    {
        if (addOn != null && canMake && TouchManager.AllowTouches && TouchManager.AllowCategoryTouch(category))
        {
            addOnDraggable.OnMouseUp();
        }
    }

    public int UsedAddons()
    {
        // While a refill runs the maker counts as unused; otherwise used is capacity minus stock,
        // e.g. 10 - 3 = 7.
        if (refillRoutine != null)
            return 0;

        return maxFill - currentAmount;
    }

    public void SetUsed(int used)
    {
        // Rebuilds stock from a used count, clamped at zero, e.g. capacity 10 with 12 used gives
        // 0; passing false means no empty sound plays.
        currentAmount = maxFill - used;
        currentAmount = Mathf.Max(0, currentAmount);
        UpdateFillGraphic();
        CheckIfEmpty(false);
    }

    public void DidPressButton(GenericButton button)
    {
        // Only an empty maker with no refill running starts one, so repeated presses cannot stack
        // coroutines or charge twice.
        if (currentAmount == 0 && refillRoutine == null)
            refillRoutine = StartCoroutine(Refill());
    }

    public void OnHighlightButton(GenericButton button)
    {

    }

    public void OnUnhighlightButton(GenericButton button)
    {

    }
    IEnumerator Refill()
    {
        refiller.OnRefill();
        // Hides the add-on and blocks new pulls through canDrag for the whole refill, while the
        // cost is charged up front.
        addOnImage.gameObject.SetActive(false);
        canDrag = false;
        expenseSpriter.MakeExpense("-" + restockCost, transform.position + new Vector3(0, 0.2f, 0));
        Bribedex.Singleton<GameManager>.Instance.Spend(restockCost);
        audioSource.clip = restockStartAudio;
        AudioManager.PlaySFX(audioSource);
        float refillSteps = 4;
        // The restock time is split into four waits, e.g. 6 seconds gives 1.5 seconds per step.
        float waitTime = restockDuration / refillSteps;

        for (int i = 0; i < refillSteps; i++)
        {
            yield return new WaitForSeconds(waitTime);
            // The partial fill grows with the step index, e.g. capacity 10 shows 0, 2, 5 and 7
            // after the waits, and is then set to full below.
            currentAmount = (int)(maxFill / refillSteps * i);
            UpdateFillGraphic();
            audioSource.clip = restockDuringAudio;
            AudioManager.PlaySFX(audioSource);
        }

        currentAmount = maxFill;
        // Clearing refillRoutine lets UsedAddons and the refill presses see the maker as idle
        // again.
        refillRoutine = null;
        addOnImage.gameObject.SetActive(true);
        UpdateFillGraphic();
        refiller.Full();
        audioSource.clip = restockFinishAudio;
        AudioManager.PlaySFX(audioSource);
        canDrag = true;

        yield return null;
    }

    private void UpdateFillGraphic()
    {
        // Maps the stock ratio to a level: 0.75 and up is Full, 0.5 and up Half, above zero
        // NearEmpty, otherwise Empty; e.g. 5 of 8 is 0.625, which is Half.
        float quotient = currentAmount / (float)maxFill;
        FillLevel level;
        if (quotient >= 0.75f)
            level = FillLevel.Full;
        else if (quotient >= 0.5f)
            level = FillLevel.Half;
        else if (quotient > 0f)
            level = FillLevel.NearEmpty;
        else
            level = FillLevel.Empty;
        // Reloads the sprite only on a level change or when none is set yet, so the first call
        // always assigns one.
        if (level != currentLevel || fillRenderer.sprite == null)
        {
            currentLevel = level;
            string asset = detail.AssetForLevel(level);
            Sprite graphicSprite = AssetLoader.Instance.ObjectForKey<Sprite>(asset, typeof(Sprite));
            fillRenderer.sprite = graphicSprite;
        }
    }

    public void DidPressRefill()
    {
        if (currentAmount == 0 && refillRoutine == null)
            refillRoutine = StartCoroutine(Refill());
    }

    public void DidEmpty()
    {
        // Subtracting (0.5, 0.5, 0.5, 0) from white gives mid grey at full alpha, which dims every
        // layer while the maker is empty.
        Color whiteTarget = new Color(0.5f, 0.5f, 0.5f, 0f);
        addOnImage.color = Color.white - whiteTarget;
        containerImage.color = Color.white - whiteTarget;
        capImage.color = Color.white - whiteTarget;
        designImage.color = Color.white - whiteTarget;
        fillRenderer.color = Color.white - whiteTarget;
    }

    public void DidFull()
    {
        addOnImage.color = Color.white;
        containerImage.color = Color.white;
        capImage.color = Color.white;
        designImage.color = Color.white;
        fillRenderer.color = Color.white;
    }
}
