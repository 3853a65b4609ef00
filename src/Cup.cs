/*
 * A draggable cup that holds a Fill, tints its fill and pour-line materials to match, and plays
 * the pour into a ServingCup. Fills are combined by OR-ing their bit values and looking up the
 * merged Fill from the GameManager. StartFill only changes the visuals and the cup symbol, while
 * Fill stores the data. Pour tilts the cup, hands FillData to targetCup.StartPour and drives
 * shader progress over 0.6 s, then calls the target's OnPour and DidFinishPour in that order. The
 * drag callbacks raise tutorial events and adjust scale, sorting order and facing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Lanretor.Touch;

public class Cup : MonoBehaviour, IDraggable {

	/// <summary>
	/// Null while the cup is empty; IsCleanable, ContainsFillKey and the facing check at drag end
	/// all depend on this.
	/// </summary>
	private Fill fillData;
	public Draggable draggable;

	public int cupIndex;

	[SerializeField]
	private MeshRenderer fillSprite;
	[SerializeField]
	private SpriteRenderer frontSprite;
	[SerializeField]
	private SpriteRenderer backSprite;
	[SerializeField]
	private SpriteRenderer faceDownSprite;
	[SerializeField]
	private SpriteRenderer symbolSprite;

	public ServingCup targetCup;

	[SerializeField]
    private MeshRenderer lineRenderer;

	[SerializeField]
	private int currentZOrder;
	public int endZOrder;
	public AudioSource audioSource;
	public AudioClip pourClip;
	public AudioClip selectClip;

	public Fill FillData {
		get {
			return fillData;
		}
	}

	void OnSpawn() {
	}

	void OnDespawn() {
	}

	void OnDestroy() {
		draggable.isDraggable = false;
	}

	void Awake () {

		draggable.dragDelegate = this;
		draggable.isDraggable = true;

        // Starts in straight-fill mode at an empty level; Pour switches _UseDiagonal to 1.
        fillSprite.material.SetFloat("_UseDiagonal", 0);

        fillSprite.material.SetFloat("_Progress", 0);
        
        // arbitrary values to clear the line renderer.
        lineRenderer.material.SetFloat("_TopProgress", 1);
        lineRenderer.material.SetFloat("_BottomProgress", 1);

        fillProgress = 0;

		fillData = null;

		// A new cup shows its face-down sprite and symbol, with the front, fill and back hidden.
		TurnUpright (false);
	}

	Coroutine currentRoutine;

    /// <summary>
    /// SetFillProgress maps 0–1 into this range of _Progress, so progress 0.5 gives 0.4 + 0.5 × 0.5
    /// = 0.65.
    /// </summary>
    float startPercentage = 0.4f;
    float endPercentage = 0.9f;

    /// <summary>
    /// SetDiagonalProgress maps 0–1 into 0.2–0.9; during a pour it falls from 1 to 0 and ends at
    /// 0.2.
    /// </summary>
    float startDiagonalPercentage = 0.2f;
    float endDiagonalPercentage = 0.9f;

    float fillProgress;

	public void StartFill(Fill newFill, float fillRate) {

		// When the cup is already filled, the bit values are OR-ed, so 1 | 2 gives key 3. The
		// colour then fades from the old primary to the merged primary over fillRate seconds.
		// fillData itself is left unchanged here.
		if (fillData != null) {
			// find new Fill.
			short fillKey = (short)(newFill.FillValue | fillData.FillValue);

			// Get color for the merged fill
			Color cupColor = Bribedex.Singleton<GameManager>.Instance.FillForKey(fillKey).Primary;

			StartCoroutine(MergeColors(fillData.Primary, cupColor, fillRate));
		} else {
			fillSprite.material.color = newFill.Primary;
			// Match line renderer to cup fill color
            lineRenderer.material.color = newFill.Primary;
		}

		TurnUpright (true);

		// Display the new fill color in the symbol graphic
        Color symbolColor = newFill.Primary;
        // The symbol shows the incoming colour at alpha 0.7; OnFillEnd resets it to black at alpha
        // 0.3.
        symbolColor.a = 0.7f;
		CupArea.SymbolUpdate (cupIndex, symbolColor);
	}

	public void OnFillEnd() {
		// set symbol back to a faint neutral color
		CupArea.SymbolUpdate (cupIndex, new Color(0f, 0f, 0f, 0.3f));
	}

	IEnumerator MergeColors(Color startColor, Color endColor, float fillRate) {

		float currentTime = 0;

		while (currentTime < fillRate) {
			currentTime += Time.deltaTime;

			var progress = Mathf.Clamp(currentTime / fillRate, 0f, 1f);
			var newColor = Color.Lerp(startColor, endColor, progress);

			fillSprite.material.color = newColor;
            lineRenderer.material.color = newColor;

			yield return null;
		}

		fillSprite.material.color = endColor;
        lineRenderer.material.color = endColor;

	}

	public void SetMixingCupData(MixingCupData data) {

        frontSprite.sprite = Lanretor.AssetLoader.AssetLoader.Instance.ObjectForKey<Sprite>(data.front, typeof(Sprite));
        backSprite.sprite = Lanretor.AssetLoader.AssetLoader.Instance.ObjectForKey<Sprite>(data.back, typeof(Sprite));
        faceDownSprite.sprite = Lanretor.AssetLoader.AssetLoader.Instance.ObjectForKey<Sprite>(data.faceDown, typeof(Sprite));
        
        // Faster than retrieving a possible Mesh Shader Asset.
		Material mat = Lanretor.AssetLoader.AssetLoader.Instance.ObjectForKey<Material>(data.cupFill, typeof(Material));
		// Only the texture is taken from the loaded material; the cup keeps its own material and
		// its shader properties.
		fillSprite.material.mainTexture = mat.mainTexture;

        var particleAssetModifier = GetComponent<Lanretor.AssetLoader.ParticleAssetPlacer>();

        if (particleAssetModifier) {
            particleAssetModifier.ReplaceAssets(null);
        }
	}

	public void SetSymbolAsset(Sprite symbolAsset) {
		symbolSprite.sprite = symbolAsset;
	}

	// adjusts layers and children accordingly.
	public void SetZOrder(int startOrder) {
		// The back sits one order below the fill and the front one above, so the liquid draws
		// between them. The symbol and the pour line draw on top at +2.
		currentZOrder = startOrder;
		frontSprite.sortingOrder = startOrder+1;
		fillSprite.sortingOrder = startOrder;
		backSprite.sortingOrder = startOrder-1;
		faceDownSprite.sortingOrder = startOrder+1;
		symbolSprite.sortingOrder = startOrder+2;
        lineRenderer.sortingOrder = startOrder+2;
	}

    public void SetFillProgress(float progress) {
        // Progress only grows until Awake resets it, so a lower value passed later is ignored.
        if (fillProgress < progress) {
            fillProgress = progress;
            fillSprite.material.SetFloat("_Progress", Mathf.Lerp(startPercentage, endPercentage, fillProgress));
        }
    }

    public void SetDiagonalProgress(float progress) {
        fillSprite.material.SetFloat("_DiagonalProgress", Mathf.Lerp(startDiagonalPercentage, endDiagonalPercentage, progress));
    }

	// Helper methods
	public bool IsCleanable() {
		return fillData != null;
	}

	public virtual void Fill(Fill newFill) {
		if (fillData == null) {
			// Just swap out
			SetFill (newFill);
		} else {
			// The merged Fill's patience refill, price and discard cost are the sums of both
			// parts. They are written onto the Fill returned for the combined key.
			short fillKey = (short)(newFill.FillValue | fillData.FillValue);
			// Going to be doing our checks again, so we can confirm that this color IS supported in overrides.
			Fill fillKeyValue = Bribedex.Singleton<GameManager>.Instance.FillForKey (fillKey);
			// Update potential values from fill data
			fillKeyValue.patienceRefill = newFill.patienceRefill + fillData.patienceRefill;
			fillKeyValue.fillPrice = newFill.fillPrice + fillData.fillPrice;
			fillKeyValue.discardCost = newFill.discardCost + fillData.discardCost;
			SetFill (fillKeyValue);
		}
	}

	private void SetFill(Fill fill) {
		fillData = fill;
        fillSprite.material.color = fill.Primary;

		// The event name carries the fill value, for example DID_MIX_COLOR_3 after a 1 | 2 mix.
		Bribedex.Singleton<EventManager>.Instance.TriggerEvent(new TutorialConditionEvent("DID_MIX_COLOR_" + fill.FillValue));
	}

	// cupKey should be a representation of a single fill value. Not multiple values.
	public bool ContainsFillKey(short fillKey) {
		if (fillData == null) {
			return false;	
		}
		// Every bit of fillKey must be present: with fillData 3, key 2 gives true and key 4 gives
		// false.
		return (short)(fillData.FillValue & fillKey) == fillKey;
	}


	public void Pour() {

        // Switches to diagonal fill for the tilt, resets both line progress values, and sizes the
        // line to the target's fill height.
        fillSprite.material.SetFloat("_UseDiagonal", 1);

        lineRenderer.material.SetFloat("_TopProgress", 1);
        lineRenderer.material.SetFloat("_BottomProgress", 1);
        
        LineFillRenderer lineFill = lineRenderer.GetComponent<LineFillRenderer>();
        lineFill.SetLength(targetCup.fillHeight);

        StartCoroutine(PourRoutine());
	}

	void OnPour() {
		targetCup.OnPour (this);
	}

	public void DidFinishPour() {
		targetCup.DidFinishPour (this);
	}

	public void Clean() {
		// Needs a non-null fillData; IsCleanable reports whether that holds.
		Bribedex.Singleton<GameManager>.Instance.Spend (fillData.discardCost);
	}

	private void TurnUpright(bool upright) {
		frontSprite.enabled = upright;
		fillSprite.enabled = upright;
		backSprite.enabled = upright;
		faceDownSprite.enabled = !upright;
		symbolSprite.enabled = !upright;
	}

    IEnumerator ProgressAnimation(string name, float startProgress, float endProgress, float duration) {
        lineRenderer.material.SetFloat(name, startProgress);
        float elapsedTime = 0;
        while (elapsedTime < duration) {
           lineRenderer.material.SetFloat(name, Mathf.Lerp(startProgress, endProgress, elapsedTime/duration));
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        lineRenderer.material.SetFloat(name, endProgress);
    }
    

    IEnumerator RotateTo(Vector3 startRotation, Vector3 endRotation, float duration) {
        transform.rotation = Quaternion.Euler(startRotation);
        float elapsedTime = 0;
        while (elapsedTime < duration) {
            elapsedTime += Time.deltaTime;
            var progress = elapsedTime / duration;

            transform.rotation = Quaternion.Euler(Vector3.Lerp(startRotation, endRotation, progress));

            yield return null;
        }

        transform.rotation = Quaternion.Euler(endRotation);
    }

	IEnumerator PourRoutine() {

        // Each step waits for the previous one: tilt to 45 degrees over 0.2 s, then start the
        // target's pour.
        yield return StartCoroutine(RotateTo(new Vector3(0, 0, 0), new Vector3(0, 0, 45), 0.2f));

        targetCup.StartPour(FillData);

        audioSource.clip = pourClip;
        AudioManager.PlaySFX(audioSource);

        StartCoroutine(ProgressAnimation("_BottomProgress", 1, 0, 0.2f));
        
        Coroutine spoutDown = null;
        float duration = 0.6f;
        float currentDuration = duration;
        // Counts down 0.6 s, so progress falls from 1 to 0 while the target's fill progress rises
        // to 1. Once progress drops below 0.3, about 0.42 s in, the line top starts retracting.
        // The null check starts that retraction only once.
        while (currentDuration > 0) {
            currentDuration -= Time.deltaTime;
            var progress = Mathf.Clamp(currentDuration / duration, 0f, 1f);

            SetDiagonalProgress(progress);
            targetCup.FillProgress(1 - progress);

            if (progress < 0.3 && spoutDown == null) {
                spoutDown = StartCoroutine(ProgressAnimation("_TopProgress", 1, 0, 0.2f));
            }

            yield return null;
        }

        SetDiagonalProgress(0);
        yield return new WaitForSeconds(0.15f);
		// OnPour runs 0.15 s after the stream ends. DidFinishPour runs only after the cup has
		// rotated back and a further 0.2 s has passed.
		OnPour ();
        
        yield return StartCoroutine(RotateTo(new Vector3(0, 0, 45), new Vector3(0, 0, 0), 0.2f));
        yield return new WaitForSeconds(0.2f);
        
		DidFinishPour ();

	}

	public void EnableCupDrag(bool enable) {
		this.draggable.isDraggable = enable;
	}

	/* Dragging */

	public void DidBeginDrag(Draggable draggable) {
		Bribedex.Singleton<EventManager>.Instance.TriggerEvent(new TutorialConditionEvent("CUP_BEGIN_DRAG"));

		// While held, the cup is enlarged by 10% and drawn at order 360; DidEndDrag restores
		// endZOrder.
		transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
		SetZOrder(360);

		audioSource.clip = selectClip;
		AudioManager.PlaySFX(audioSource);

		TurnUpright(true);

	}

    public void DidEndDrag(Draggable draggable, bool didDrop) {

        if (!didDrop) {
            transform.localScale = Vector3.one;
        }

		if (didDrop) {
			Bribedex.Singleton<EventManager>.Instance.TriggerEvent(new TutorialConditionEvent("CUP_SUCCESS_DROP"));
		} else {
			Bribedex.Singleton<EventManager>.Instance.TriggerEvent(new TutorialConditionEvent("CUP_FAIL_DROP"));
		}

		SetZOrder(endZOrder);

		if (!didDrop) {
			audioSource.clip = selectClip;
			AudioManager.PlaySFX(audioSource);
		}

        // Only an empty cup that was not dropped turns face-down again; a filled cup stays
        // upright.
        if (fillData == null && !didDrop) {
            TurnUpright(false);

		}
	}
}
