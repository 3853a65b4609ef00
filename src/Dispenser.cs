/*
 * Runs one drink dispenser: it accepts a dragged cup when it has stock and the mixed fill is
 * allowed, pours into it over fillRate seconds, then sends the cup on to the area set by
 * SetDropTarget. Stock is currentAmount, taken one per pour and restored by the RefillToAmount
 * coroutine; the refill button starts it at refillCost and SetMinimumFill starts it free.
 * SetDispenserParams sets the fill, capacity and timings and must come before drops.
 * SetDispenserDetail loads sprites through AssetLoader callbacks into the level-keyed tables that
 * UpdateFillGraphic reads. refillRoutine and isFilling keep pouring and refilling apart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Lanretor.Touch;
using Lanretor.AssetLoader;
using UnityEngine.UI;

public class Dispenser : DraggableContainer, IGenericButtonDelegate, IRefillable
{
    [SerializeField]
    SpriteRenderer fillRenderer;
    [SerializeField]
    SpriteRenderer fillTopRenderer;
    [SerializeField]
    SpriteMask spriteMask;
    [SerializeField]
    Refiller refiller;

    /// <summary>
    /// Bit flag of this dispenser's fill; cups combine fills by OR-ing these values.
    /// </summary>
    short fillKey;
    Fill fill;
    DispenserParameters parameter;

    /// <summary>
    /// Picks this dispenser's tap sprite pair and is reported to GameManager after each pour.
    /// </summary>
    public int posIndex;
    bool isActive = true;
    Draggable currentItem;

    Coroutine fillRoutine;
    DispenserDetail detail;

    /// <summary>
    /// Servings left, from 0 to maxFill; one is taken at the start of each pour.
    /// </summary>
    [SerializeField]
    int currentAmount;

    FillLevel fillLevel;

    bool isFilling = false;

    DropArea onFillTarget;
    [SerializeField]
    JellyBouncer bouncer;

    Sprite tapUp;
    Sprite tapDown;
    [SerializeField]
    GameObject fillPosition;
    [SerializeField]
    SpriteRenderer frontSprite;
    [SerializeField]
    SpriteRenderer backSprite;
    [SerializeField]
    SpriteRenderer tapSprite;
    [SerializeField]
    ParticleSystem bubblesParticle;
    [SerializeField]
    Texture waterBubbles;

    float price;
    float fillRate;
    int maxFill;
    float restockRate;
    float patienceRefill;
    float discardCost;

    Hashtable spriteTable;
    Hashtable spriteTopTable;

    public GenericButton button;
    ExpenseSpriter expenseSpriter;


    [SerializeField]
    AudioSource audioSource;
    [SerializeField]
    AudioSource audioSourceExtra;
    [SerializeField]
    AudioClip fillAudio;
    [SerializeField]
    AudioClip cupFinishAudio;
    [SerializeField]
    AudioClip emptyAudio;
    [SerializeField]
    AudioClip refillStartAudio;
    [SerializeField]
    AudioClip refillDuringAudio;
    [SerializeField]
    AudioClip refillFinishAudio;

    /// <summary>
    /// Non-null while a refill runs; it blocks drops and makes UsedFills report 0.
    /// </summary>
    Coroutine refillRoutine;

    public override void Awake()
    {
        base.Awake();
        refiller.refillable = this;
        button.buttonDelegate = this;

        // Layers from back to front: back 320, fill and stream mesh 321, fill top 322, bubbles
        // 323, front 324, tap 326, refill control 327. Cups sit at 320 while pouring and at 340
        // after.
        backSprite.sortingOrder = 320;
        fillRenderer.sortingOrder = 321;
        fillTopRenderer.sortingOrder = 322;
        frontSprite.sortingOrder = 324;


        fillPosition.GetComponent<MeshRenderer>().sortingOrder = 321;
        tapSprite.sortingOrder = 326;
        refiller.sortOrder = 327;
        ParticleSystemRenderer particleRenderer = bubblesParticle.GetComponent<ParticleSystemRenderer>();
        particleRenderer.sortingOrder = 323;

		expenseSpriter = GameObject.FindGameObjectWithTag("ExpenseSpriter").GetComponent<ExpenseSpriter>();

        // Both shader progress values start at 1, the same values Fill resets them to before
        // animating them down to 0.
        fillPosition.GetComponent<MeshRenderer>().material.SetFloat("_TopProgress", 1);
        fillPosition.GetComponent<MeshRenderer>().material.SetFloat("_BottomProgress", 1);
    }

    void Start()
    {
    }

    /// <summary>
    /// Servings poured since the last full stock, e.g. maxFill 10 and currentAmount 3 give 7; while
    /// a refill runs this reports 0.
    /// </summary>
    public int UsedFills() {
        if (refillRoutine != null) {
            return 0;
        }
        return maxFill - currentAmount;
    }

    public void SetDispenserParams(DispenserParameters parameter) {

        // Runs only for a different parameters object, so sending the same one again keeps the
        // current stock; a new one restocks to full capacity.
        if (this.parameter != parameter) {

            this.parameter = parameter;

            fillKey = parameter.fillKey;
            price = parameter.price;
            maxFill = parameter.capacity;
            fillRate = parameter.fillRate;
            restockRate = parameter.restockRate;
            patienceRefill = parameter.patienceRefill;
            discardCost = parameter.discardCost;
            fillPosition.transform.localPosition = parameter.particlePosition;

            currentAmount = maxFill;
            fillLevel = FillLevel.Empty;
            fill = GameManager.Instance.FillForKey(fillKey);
            fillRenderer.color = fill.Primary;
            fillTopRenderer.color = fill.Secondary;
            fillPosition.GetComponent<MeshRenderer>().material.color = fill.Primary;
            bubblesParticle.startColor = parameter.bubbleColor;
            isFilling = false;
        }
    }

    public void SetMinimumFill(int minimumFill) {
        // Tops up without charging refillCost, but only when stock is below the minimum and no
        // refill is already running.
        if (minimumFill > currentAmount && refillRoutine == null) {
            refillRoutine = StartCoroutine(RefillToAmount(minimumFill, false));
        }
    }

    public void SetUsedFill(int usedFill) {
        // Clamped so stock stays within 0..maxFill, e.g. maxFill 10 and usedFill 12 give 0.
        currentAmount = Mathf.Clamp(maxFill - usedFill, 0, maxFill);
    }


    public void SetIsActive(bool enabled) {
        // One flag controls both the refill button and ShouldAllowDrop.
        button.isActive = isActive = enabled;
    }

    void LoadTapAsset(string bundlename)
    {
        // Called by AssetLoader once the tap bundle has loaded; posIndex must be a valid index
        // into the pairs.
        TapAssetPair tapPair = detail.tapAssets.pairs[posIndex];
        tapUp = AssetLoader.Instance.ObjectForKey<Sprite>(tapPair.upSprite, typeof(Sprite));
        tapDown = AssetLoader.Instance.ObjectForKey<Sprite>(tapPair.downSprite, typeof(Sprite));
        tapSprite.sprite = tapUp;
    }

    void LoadDispenserAssets(string bundlename)
    {
        if (detail.dispenserAssets.frontSprite != null) {
            frontSprite.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(detail.dispenserAssets.frontSprite, typeof(Sprite));
        }

        backSprite.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(detail.dispenserAssets.backSprite, typeof(Sprite));

        // Empty gets no entry, so UpdateFillGraphic shows no fill sprite at that level.
        // Hashtable.Add throws on a repeated key, so SetDispenserDetail makes new tables before
        // each load.
        spriteTable.Add(FillLevel.Full,
                        AssetLoader.Instance.ObjectForKey<Sprite>(detail.dispenserAssets.fullSprite, typeof(Sprite)));

        spriteTable.Add(FillLevel.Half,
                        AssetLoader.Instance.ObjectForKey<Sprite>(detail.dispenserAssets.halfSprite, typeof(Sprite)));

        spriteTable.Add(FillLevel.NearEmpty,
                        AssetLoader.Instance.ObjectForKey<Sprite>(detail.dispenserAssets.nearEmptySprite, typeof(Sprite)));

        if (detail.dispenserAssets.fullSpriteTop != null) {
            spriteTopTable.Add(FillLevel.Full,
            AssetLoader.Instance.ObjectForKey<Sprite>(detail.dispenserAssets.fullSpriteTop, typeof(Sprite)));
        }

        spriteTopTable.Add(FillLevel.Half,
            AssetLoader.Instance.ObjectForKey<Sprite>(detail.dispenserAssets.halfSpriteTop, typeof(Sprite)));

        spriteTopTable.Add(FillLevel.NearEmpty,
            AssetLoader.Instance.ObjectForKey<Sprite>(detail.dispenserAssets.nearEmptySpriteTop, typeof(Sprite)));

        ParticleAssetPlacer placer = GetComponent<ParticleAssetPlacer>();
        if (placer) {
            placer.ReplaceAssets(null);
        }

        UpdateFillGraphic();

        // Passing false shows the empty state without playing the empty sound.
        CheckIfEmpty(false);
    }

    public void SetDispenserDetail(DispenserDetail detail)
    {
        // Fresh tables are made before the bundle loads, so the Add calls in LoadDispenserAssets
        // never meet earlier keys.
        spriteTable = new Hashtable();
        spriteTopTable = new Hashtable();

        this.detail = detail;
        refiller.Initialize();
        AssetLoader.Instance.LoadAssetBundle(detail.dispenserAssets.assetBundleName, LoadDispenserAssets);
        AssetLoader.Instance.LoadAssetBundle(detail.tapAssets.assetBundleName, LoadTapAsset);
    }

    public void SetDropTarget(DropArea area) {
        onFillTarget = area;

    }

    public override void DidDrop(Draggable draggable)
    {
        base.DidDrop(draggable);
        Cup cup = draggable.GetComponent<Cup>();
        bool shouldFill = false;
        if (cup.FillData != null) {
            // Pours only if the cup lacks some bit of this fill. Cup 0b0011 with fill 0b0010 gives
            // 0b0010, which is equal, so there is no pour; cup 0b0001 gives 0, so it pours.
            if ((short)(cup.FillData.FillValue & fill.FillValue) != fill.FillValue) {
                shouldFill = true;
            }
        } else {
            shouldFill = true;
        }
        // Same fill, skip it
        if (shouldFill) {
            currentItem = draggable;
            currentItem.isDraggable = false;
            fillRoutine = StartCoroutine(Fill());
            Bribedex.Singleton<EventManager>.Instance.TriggerEvent(new TutorialConditionEvent("CUP_START_FILL"));
        }

        // Runs whether or not a pour started, putting the cup at the back sprite's layer while it
        // sits here.
        cup.endZOrder = 320;
        cup.SetZOrder(cup.endZOrder);
    }

    public override bool ShouldAllowDrop(Draggable draggable)
    {
        // No drops while empty, refilling or inactive.
        if (currentAmount <= 0 || refillRoutine != null || !isActive) {
            return false;
        }

        Cup cup = draggable.GetComponent<Cup>();

        if (cup != null) {

            if (cup.ContainsFillKey(fillKey)) {
                return false;
            }

            if (cup.FillData != null) {
                // Cups that already hold three or more fills take no more.
                if (cup.FillData.GetComplexity() >= 3) {
                    return false;
                }
            }

            if (cup.FillData != null) {
                // The mixed fill must be one that GameManager currently offers.
                if (!GameManager.Instance.GetAvailableFills().Contains((short)(cup.FillData.FillValue | fillKey))) {
                    return false;
                }
            }

            return base.ShouldAllowDrop(draggable);

        } else {
            return false;
        }

    }

    public override void OnDropAreaSelect() {
        bouncer.StopBounce();
        // Stops the idle bounce and holds a 10% enlargement while a cup hovers; deselecting
        // resumes the bounce.
        bouncer.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
    }

    public override void OnDropAreaDeselect() {
        bouncer.Bounce();
    }

    void UpdateFillGraphic()
    {
        // Levels come from the stock ratio. With maxFill 10: 8 or more is Full, 5 to 7 is Half
        // (0.7 is not above 0.7), 1 to 4 is NearEmpty and 0 is Empty.
        float fillPercent = (float)currentAmount / (float)maxFill;
        FillLevel level;
        if (fillPercent > 0.7f) {
            level = FillLevel.Full;
        } else if (fillPercent > 0.4f) {
            level = FillLevel.Half;
        } else if (fillPercent > 0) {
            level = FillLevel.NearEmpty;
        } else {
            level = FillLevel.Empty;
        }

        // Sprites change only when the level changes or while no fill sprite has been set yet.
        if (level != fillLevel || fillRenderer.sprite == null) {
            
            fillLevel = level;

            Sprite sprite = null;
            if (spriteTable.ContainsKey(fillLevel)) {
                sprite = spriteTable[fillLevel] as Sprite;
            }

            fillRenderer.sprite = sprite;
            spriteMask.sprite = sprite;

            // If the top table has no entry for this level, sprite still holds the main-table
            // result, and that sprite goes to the top renderer.
            if (spriteTopTable.ContainsKey(fillLevel)) {
                sprite = spriteTopTable[fillLevel] as Sprite;
            }
            fillTopRenderer.sprite = sprite;

        }
    }

    IEnumerator RefillToAmount(int targetAmount, bool shouldSpend = true)
    {
        refiller.OnRefill();
        audioSource.clip = refillStartAudio;
        AudioManager.PlaySFX(audioSource);

        if (shouldSpend) {
            expenseSpriter.MakeExpense("-" + parameter.refillCost, transform.position + new Vector3(0, 0.3f, 0));
            GameManager.Instance.Spend(parameter.refillCost);
        }

        // Five bounces are spread over restockRate seconds. For example, restockRate 2 gives 0.4 s
        // per bounce and a rate of 5, since up and down count as two moves.
        int bounceCount = 5;
        float timePerBounce = restockRate / bounceCount;

        float bounceRate = 1.0f / timePerBounce * 2; // twice to account for 1 up and 1 down bounce
        float bounceMult = 1.0f / bounceCount;
        for (int i = 0; i < bounceCount; i++) {

            yield return bouncer.MiniBounce(0.05f, bounceRate);
            audioSource.clip = refillDuringAudio;
            AudioManager.PlaySFX(audioSource);

            // Stock rises in fifths of maxFill until a step would reach the target. With maxFill
            // 10 and target 10 it shows 2, 4, 6, 8 and then stops; with target 4 it shows 2 and
            // then stops.
            int currentBounceValue = (int)(bounceMult * (i + 1) * maxFill);
            if (currentBounceValue < targetAmount) {
                currentAmount = currentBounceValue;
                UpdateFillGraphic();
            } else {
                break;
            }
        }

        // The exact target is set after the loop, and clearing refillRoutine lets drops through
        // again.
        currentAmount = targetAmount;
        UpdateFillGraphic();
        refiller.Full();
        refillRoutine = null;
        audioSource.clip = refillFinishAudio;
        AudioManager.PlaySFX(audioSource);
    }

    IEnumerator ProgressAnimation(string name, float startProgress, float endProgress, float duration)
    {
        MeshRenderer meshR = fillPosition.GetComponent<MeshRenderer>();
        meshR.material.SetFloat(name, startProgress);
        float tempTime = 0;
        while (tempTime < duration) {
            // Time advances after each set, so the first frame uses the start value; the final
            // SetFloat lands exactly on endProgress.
            meshR.material.SetFloat(name, Mathf.Lerp(startProgress, endProgress, tempTime / duration));
            tempTime += Time.deltaTime;
            yield return null;
        }
        meshR.material.SetFloat(name, endProgress);
    }

    IEnumerator Fill()
    {
        isFilling = true;
        Cup cup = currentItem.GetComponent<Cup>();

        // This dispenser's patience, price and discard cost go on the object returned by Copy; the
        // cup receives that object at the start and again at the end.
        Fill newFill = fill.Copy();
        newFill.patienceRefill = patienceRefill;
        newFill.fillPrice = price;
        newFill.discardCost = discardCost;
        cup.StartFill(newFill, fillRate);

        tapSprite.sprite = tapDown;
        // Stock is taken as the pour begins, and the empty check runs only after the pour ends.
        currentAmount--;


        audioSource.clip = fillAudio;
        AudioManager.PlaySFX(audioSource);
        // Fixes cup fill top while cup is moving
        fillPosition.GetComponent<MeshRenderer>().material.SetFloat("_TopProgress", 1);
        fillPosition.GetComponent<MeshRenderer>().material.SetFloat("_BottomProgress", 1);
        // Opens the pour by animating _BottomProgress from 1 to 0 over 0.2 s; _TopProgress does
        // the same during the last 0.2 s.
        StartCoroutine(ProgressAnimation("_BottomProgress", 1, 0, 0.2f));

        cup.SetFillProgress(0);

        float currentTime = 0;
        bool hasTriggeredClose = false;
        while (currentTime < fillRate) {
            currentTime += Time.deltaTime;
            float prog = currentTime / fillRate;
            cup.SetFillProgress(prog);

            // Triggers once per pour when 0.2 s remain; with fillRate 1 it fires once currentTime
            // passes 0.8.
            if (!hasTriggeredClose && currentTime > fillRate - 0.2f){
                hasTriggeredClose = true;
                StartCoroutine(ProgressAnimation("_TopProgress", 1, 0, 0.2f));
            }
            yield return null;
        }

        cup.SetFillProgress(1);
        // Reached without a trigger only when the loop never ran, that is when fillRate is 0 or
        // less.
        if (!hasTriggeredClose) {
            hasTriggeredClose = true;
            StartCoroutine(ProgressAnimation("_TopProgress", 1, 0, 0.2f));
        }
        cup.endZOrder = 340;
        cup.SetZOrder(cup.endZOrder);

        tapSprite.sprite = tapUp;

        cup.Fill(newFill);

        // The cup is freed and fillRoutine is cleared before the cup is handed to the area set by
        // SetDropTarget.
        currentItem.isDraggable = true;
        fillRoutine = null;
        currentItem.AttemptDropOnArea(onFillTarget);
        cup.OnFillEnd();

        UpdateFillGraphic();
        // Passing true plays the empty sound when this pour used the last serving.
        CheckIfEmpty(true);
        GameManager.Instance.DispenserWasUsed(posIndex);
        Bribedex.Singleton<EventManager>.Instance.TriggerEvent(new TutorialConditionEvent("CUP_END_FILL"));

        isFilling = false;

        audioSource.clip = cupFinishAudio;
        AudioManager.PlaySFX(audioSource);
    }

    public void DidEmpty()
    {
        // Subtracting (0.5, 0.5, 0.5, 0) dims each renderer and keeps alpha, so white becomes mid
        // grey.
        Color hideColor = new Color(0.5f, 0.5f, 0.5f, 0f);

        frontSprite.color = Color.white - hideColor;
        backSprite.color = Color.white - hideColor;
        tapSprite.color = Color.white - hideColor;
        fillRenderer.color = fill.Primary - hideColor;
        fillTopRenderer.color = fill.Secondary - hideColor;

    }

    /// <summary>
    /// Restores the colours that DidEmpty dimmed.
    /// </summary>
    public void DidFull()
    {
        frontSprite.color = Color.white;
        backSprite.color = Color.white;
        tapSprite.color = Color.white;
        fillRenderer.color = fill.Primary;
        fillTopRenderer.color = fill.Secondary;
    }

    public void DidPressRefill()
    {
        // Refills only when fully empty and no refill or pour is running; this path charges
        // refillCost.
        if (currentAmount == 0 && refillRoutine == null && !isFilling) {
            refillRoutine = StartCoroutine(RefillToAmount(maxFill, true));
        }
    }

    void CheckIfEmpty(bool justEmptied)
    {
        // Tells the refiller to show its empty state.
        if (currentAmount == 0) {
            if (justEmptied) {
                audioSourceExtra.clip = emptyAudio;
                AudioManager.PlaySFX(audioSourceExtra);
            }
            refiller.Empty();
        }
    }

    public void DidPressButton(GenericButton button)
    {
        // Same rule as DidPressRefill, reached through the button delegate set in Awake.
        if (currentAmount == 0 && refillRoutine == null && !isFilling) {
            refillRoutine = StartCoroutine(RefillToAmount(maxFill, true));
        }
    }

    public void OnHighlightButton(GenericButton button)
    {

    }

    public void OnUnhighlightButton(GenericButton button)
    {

    }
}
