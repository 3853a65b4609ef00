/*
 * Drives one serving cup on the table: it builds the cup's layered sprites from an asset bundle,
 * accepts drops of pourable cups, add-ons and runes, and reports content changes to
 * contentDelegate. Pourable cups are queued in pourables and poured one at a time. StartPour,
 * FillProgress, OnPour and DidFinishPour advance the current fill layer, and NextQueued either
 * pours the next cup or ends pouring and re-enables dragging. currentFill is shared by the pour
 * methods as the index of the next fill sprite and progress table. SetZOrder restacks every layer
 * around one base order, so each change to the layers calls it again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Lanretor.Recycler;
using Lanretor.AssetLoader;

using AddOnSpritePair = ServingCup.AddOnSpritePair;

using Lanretor.Touch;
using Bribedex;

[RequireComponent(typeof(Draggable))]
public class ServingCup : MonoBehaviour, IDraggable, IDropDelegate
{
	/// <summary>
	/// Must be set before cups or runes are dropped, since EnqueueCup, DidFinishPour and the rune
	/// path call it directly; the other calls skip it when it is null.
	/// </summary>
	public ICupContentDelegate contentDelegate;

	[SerializeField]
	private Transform fillPoint;
	[SerializeField]
	private DropArea dropArea;
	[SerializeField]
	private JellyBouncer bouncer;
	[SerializeField]
	private CondimentAnimator condimentAnimator;
	[SerializeField]
	private Transform condimentParticleTransform;

	/// <summary>
	/// Number of completed fills, and also the index of the fill sprite and progress table that the
	/// next StartPour uses.
	/// </summary>
	private int currentFill;
	private int currentAddon;

	private SpriteRenderer frontSprite;
	private SpriteRenderer backSprite;
	private List<SpriteRenderer> fills;
	private SpriteRenderer topSprite;
	private List<AddOnSpritePair> addOns;
	private SpriteRenderer runeSprite;
	private List<ParticleSystemRenderer> runeEffects;

	public bool allowDrop;
	public bool isPouring;
	private bool isActive = true;

	private CupDetailAssetData cupAssetData;

	private CupDetail cupDetail;
	public List<FillFillerData> progressFills;

	private CupData cupData;

	public int tablePosition;

	/// <summary>
	/// Base sorting order that all layers are stacked around: -60 at rest, 360 while dragged.
	/// </summary>
	private int currentZOrder;

	private Draggable myDraggable;

	[SerializeField]
	private AudioSource audioSource;
	[SerializeField]
	private List<AudioClip> selectAudio;

	public float fillHeight;

	public GameObject spriteFillPrefab;

	/// <summary>
	/// Queue of pourable cups. PourNextCup reads the head with PeekCup, and DidFinishPour calls
	/// RemoveTop only after that pour ends.
	/// </summary>
	[SerializeField]
	private CupWaitList pourables;

	/// <summary>
	/// Fill sprite and progress table of the pour in progress; StartPour sets them and FillProgress
	/// and OnPour read them.
	/// </summary>
	private SpriteRenderer currentFiller;
	private FillFillerData currentFillerData;

	/// <summary>
	/// While a draggable hovers over the drop area, bouncing stops and the cup is held at 110%
	/// scale; deselecting resumes the bounce.
	/// </summary>
	void IDropDelegate.OnDropAreaSelect() {
		bouncer.StopBounce();
		bouncer.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
	}

	void IDropDelegate.OnDropAreaDeselect() {
		bouncer.Bounce();

	}

	/// <summary>
	/// Registers as drag and drop delegate and creates the lists here, because Empty and SetZOrder
	/// iterate them.
	/// </summary>
	void Awake () {
		myDraggable = GetComponent<Draggable>();
		myDraggable.dragDelegate = this;
		dropArea.dropDelegate = this;

		fills = new List<SpriteRenderer>();
		addOns = new List<AddOnSpritePair>();
		runeEffects = new List<ParticleSystemRenderer>();
	}

	public CupDetail CupDetail {
		get { return cupDetail;}
	}

	public CupData CupData {
		get {return cupData;}
	}

	/// <summary>
	/// Replaces the cup type. It empties the current contents, destroys the old layers if a
	/// previous detail existed, copies the new sizes and drop point, then loads sprites
	/// asynchronously through LoadCupAssets. The final Empty also resets the newly created CupData,
	/// since the first one only reset the old data.
	/// </summary>
	public void SetCupDetail(CupDetail cupDetail) {
		Empty();

		if (this.cupDetail != null) {
			Purge();
			this.cupDetail = null;
		}

		this.cupDetail = cupDetail;

		cupData = new CupData(cupDetail.cupSize);

		cupAssetData = cupDetail.assetsLocation;

		progressFills = cupDetail.progressFillTables;

		fillPoint.localPosition = cupDetail.dropPoint;
		fillHeight = cupDetail.dropHeight;

		// The sprites are built in the callback, so frontSprite and the other renderers stay null
		// until the bundle finishes loading, and SetZOrder must not run before then.
		AssetLoader.Instance.LoadAssetBundle(cupAssetData.assetBundleName, LoadCupAssets);

		condimentAnimator.SetCondimentFill(cupDetail.condimentFillTables);

		BoxCollider2D col = GetComponent<BoxCollider2D>();
		col.offset = cupDetail.dropAreaOffset;
		col.size = cupDetail.dropAreaSize;

		Empty();
	}

	public void SetIsActive(bool isActive) {
		this.isActive = isActive;
	}

	/// <summary>
	/// Unity's overloaded null comparison makes a destroyed component compare equal to null, so
	/// this reports whether the cup still exists.
	/// </summary>
	public bool NullTestCheck() {
		return this != null && gameObject != null;
	}
	
	public void LoadCupAssets(string bundlename) {
		// The bundle can finish loading after the cup is destroyed; in that case the callback does
		// nothing.
		if (!NullTestCheck()) return;
		currentZOrder = -60;

		Sprite frontS = AssetLoader.Instance.ObjectForKey<Sprite>(cupAssetData.frontSprite, typeof(Sprite));
		frontSprite = AddSprite(currentZOrder + 20,
		 frontS, "front", Vector3.zero);

		Sprite backS = AssetLoader.Instance.ObjectForKey<Sprite>(cupAssetData.backSprite, typeof(Sprite));
		backSprite = AddSprite(currentZOrder, 
		 backS, "back", Vector3.zero);

		runeSprite = AddSprite(currentZOrder, null, "rune", Vector3.zero);

		// One fill sprite per fill slot, created from spriteFillPrefab, whose material StartPour
		// and FillProgress drive through _Progress.
		for (int i = 0; i < cupAssetData.FillCount; i++) {
			FillSpriteData fillData = cupAssetData.FillSpriteDataForIndex(i);

			Sprite s = AssetLoader.Instance.ObjectForKey<Sprite>(fillData.fillSprite, typeof(Sprite));
			fills.Add(AddFillSprite(currentZOrder + (i + 1), s, "fill " + (i + 2), fillData.fillPosition));
		}

		Sprite topS = AssetLoader.Instance.ObjectForKey<Sprite>(cupAssetData.topSprite, typeof(Sprite));
		topSprite = AddSprite(currentZOrder + cupAssetData.FillCount + 3,
		 topS, "top ", Vector3.zero);
		// The liquid surface starts at zero scale and appears only once FillProgress sets its
		// scale.
		topSprite.transform.localScale = Vector3.zero;
		
		SetZOrder(currentZOrder);
	}

	/// <summary>
	/// Restacks all layers around order. With order -60: rune and rune particles -65, back -60,
	/// fills -58, -57 and upward, top just above the last fill, front -40, condiments and add-ons
	/// -39 plus their per-key offset, so add-ons draw above the cup front.
	/// </summary>
	public void SetZOrder(int order) {
		currentZOrder = order;

		frontSprite.sortingOrder = order + 20;
		backSprite.sortingOrder = order;
		runeSprite.sortingOrder = order - 5;

		for (int i = 0; i < fills.Count; i++) {
			fills[i].sortingOrder = order + (i + 2);
		}

		topSprite.sortingOrder = order + fills.Count + 3;

		condimentAnimator.SetSortOrder(order + 21 + cupDetail.OrderForIndex(0));

		for (int i = 0; i < addOns.Count; i++) {
			AddOnSpritePair spritePair = addOns[i];
			spritePair.spriter.sortingOrder = order + 21 + GameManager.Instance.GetAddOnZOrder(spritePair.key);
		}

		for (int i = 0; i < runeEffects.Count; i++) {
			runeEffects[i].sortingOrder = order - 5;
		}
	}

	/// <summary>
	/// Fill layers come from a prefab, unlike the plain renderers that AddSprite creates. Both
	/// kinds are parented to the bouncer so they move with it.
	/// </summary>
	private SpriteRenderer AddFillSprite(int level, Sprite sprite, string spriteName, Vector3 localPos) {
		GameObject fill = Object.Instantiate(spriteFillPrefab);
		fill.name = spriteName;
		fill.transform.SetParent(bouncer.transform);
		fill.transform.localPosition = localPos;
		SpriteRenderer spriter = fill.GetComponent<SpriteRenderer>();
		spriter.sprite = sprite;
		spriter.sortingOrder = level;
		return spriter;
	}

	private SpriteRenderer AddSprite(int level, Sprite sprite, string spriteName, Vector3 localPos) {
		GameObject newSpriteObject = new GameObject(spriteName, typeof(SpriteRenderer));
		newSpriteObject.transform.SetParent(bouncer.transform);
		newSpriteObject.transform.localPosition = localPos;
		newSpriteObject.transform.localScale = Vector3.one;
		SpriteRenderer spriter = newSpriteObject.GetComponent<SpriteRenderer>();
		spriter.sprite = sprite;
		spriter.sortingOrder = level;

		return spriter;
	}

	/// <summary>
	/// Destroys every child of this transform, including any rune particle objects parented to it,
	/// then forgets the fills and the rune particles' renderers.
	/// </summary>
	private void Purge() {
		Empty();
		foreach (Transform childFill in transform) {
			Object.Destroy(childFill.gameObject);
		}
		fills.Clear();
		runeEffects.Clear();
	}

	/// <summary>
	/// Resets contents for reuse. Fill sprites are only hidden so they can be refilled, while
	/// add-on sprites are destroyed. cupData is null before the first SetCupDetail.
	/// </summary>
	public void Empty() {
		currentFill = 0;
		foreach (SpriteRenderer fill in fills) {
			fill.gameObject.SetActive(false);
		}
		currentAddon = 0;
		foreach (AddOnSpritePair part in addOns) {
			Object.Destroy(part.spriter.gameObject);
		}
		addOns.Clear();
		if (cupData != null) {
			cupData.Empty();
		}
	}

	/// <summary>
	/// Records one completed fill. The tutorial event fires when the count reaches the number of
	/// progress tables, for example on the third fill when there are three.
	/// </summary>
	public void Fill(Fill fill) {
		currentFill++;
		condimentAnimator.SetFill(currentFill);
		cupData.AddFill(fill);

		if (currentFill == cupDetail.progressFillTables.Count) {
			EventManager.Instance.TriggerEvent(new TutorialConditionEvent("CUP_DID_FILL"));
		}
	}

	/// <summary>
	/// The sprite is created at order 0 and placed by the SetZOrder call below. The delegate hears
	/// of the change now only when no pour is running; otherwise NextQueued reports it when the
	/// queue empties.
	/// </summary>
	private void AddOn(AddOnData data) {
		Sprite assetSprite = AssetLoader.Instance.ObjectForKey<Sprite>(cupAssetData.AddOnKeyForIndex(data.index), typeof(Sprite));

		SpriteRenderer spriter = AddSprite(0, assetSprite, "addon " + data.key, Vector3.zero);
		addOns.Add(new AddOnSpritePair(spriter, data.key));

		if (data.type == AddOnType.Condiment) {
			StartCoroutine(CondimentFloatRoutine(spriter));
		}

		if (data.particleEffect != null) {
			GameObject particle = Object.Instantiate(data.particleEffect);
			particle.transform.SetParent(condimentParticleTransform);
			particle.transform.localPosition = Vector3.zero;
			var particleRenderer = particle.GetComponent<ParticleSystem>().GetComponent<ParticleSystemRenderer>();
			// Add-on particles keep a fixed order of -65, which matches the rune layer only while
			// the base order is -60.
			particleRenderer.sortingOrder = -65;
		}

		cupData.AddAddOn(data);

		SetZOrder(currentZOrder);

		if (contentDelegate != null && isPouring == false) {
			contentDelegate.DidChangeCupContents(cupData, tablePosition);
		}
	}

	/// <summary>
	/// Bobs a condiment sprite endlessly between its start height and 0.03 above it, at 0.03 units
	/// per second, so one full up-and-down cycle takes about two seconds. The += and -= inside the
	/// vector advance currentPosition each frame.
	/// </summary>
	private IEnumerator CondimentFloatRoutine(SpriteRenderer spriter) {
		Transform spriteTransform = spriter.transform;

		Vector3 currentPosition = spriter.transform.localPosition;
		float bottomPosition = currentPosition.y;
		float topPosition = currentPosition.y + 0.03f;
		bool goingUp = true;

		while (true) {
			if (goingUp) {
				spriteTransform.localPosition =
				 new Vector3(currentPosition.x, currentPosition.y += Time.deltaTime * 0.03f, currentPosition.z);
			} else {
				spriteTransform.localPosition =
				 new Vector3(currentPosition.x, currentPosition.y -= Time.deltaTime * 0.03f, currentPosition.z);
			}
			if (currentPosition.y <= bottomPosition) {
				goingUp = true;
			} else if (currentPosition.y >= topPosition) {
				goingUp = false;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Shows the rune's sprite at 70% alpha and spawns its particle prefab, both picked by the
	/// rune's index. The particle renderers are recorded so that SetZOrder keeps them behind the
	/// cup.
	/// </summary>
	private void CastRune(Rune rune) {
		rune.cupTarget = this;
		rune.CastRune();
		RuneData runeData = rune.RuneData;

		Sprite assetSprite = AssetLoader.Instance.ObjectForKey<Sprite>(cupAssetData.RuneKeyForIndex(runeData.Index), typeof(Sprite));
		runeSprite.sprite = assetSprite;
		runeSprite.transform.localScale = Vector3.one;
		runeSprite.transform.localPosition = Vector3.zero;
		runeSprite.color = new Color(runeSprite.color.r, runeSprite.color.g, runeSprite.color.b, 0.7f);

		GameObject particle = Object.Instantiate(cupDetail.runeParticles[runeData.Index]);
		particle.transform.SetParent(transform);
		particle.transform.localPosition = Vector3.zero;

		List<ParticleSystem> particles = particle.GetComponent<RuneEffect>().particleSystems;
		foreach (ParticleSystem pS in particles) {
			runeEffects.Add(pS.GetComponent<ParticleSystemRenderer>());
		}

		SetZOrder(currentZOrder);
	}

	/// <summary>
	/// Charges the discard cost without notifying the delegate. Clean does both, and charges
	/// nothing when no delegate is set.
	/// </summary>
	public void LeaveCleanup() {
		GameManager.Instance.Spend(cupData.discardCost);
	}

	public void Clean() {
		if (contentDelegate != null) {
			contentDelegate.CupIsCleaned(cupDetail, tablePosition);
			GameManager.Instance.Spend(cupData.discardCost);
		}
	}

	public bool IsCleanable() {
		return cupData.IsCleanable();
	}

	public int GetFillCount () {
		return currentFill;
	}

	/// <summary>
	/// Refuses everything while drops are disabled or the cup is inactive. A filled cup is accepted
	/// only while completed plus queued fills stay below the slot count: with 3 slots, 1 fill and 1
	/// queued cup it is accepted, and with 2 queued it is refused. Add-ons and runes defer to
	/// CupData.
	/// </summary>
	public bool ShouldAllowDrop(Draggable draggable) {
		if (!allowDrop || !isActive) {
			return false;
		}

		Cup cup = draggable.GetComponent<Cup>();
		if (cup != null && cup.FillData != null) {
			if (cupAssetData.FillCount <= cupData.fills.Count + pourables.CupCount) {
				return false;
			}
			return true;
		}

		AddOn addOn = draggable.GetComponent<AddOn>();
		if (addOn != null) {
			return cupData.CanAdd(addOn.AddOnData);
		}

		Rune rune = draggable.GetComponent<Rune>();
		if (rune != null) {
			return cupData.CanAdd(rune.RuneData);
		}

		return false;
	}

	/// <summary>
	/// A rune stops this cup from being dragged and puts the delegate into waiting, until
	/// DidApplyRune undoes both.
	/// </summary>
	public void DidDrop(Draggable draggable) {
		Cup cup = draggable.GetComponent<Cup>();
		if (cup != null) {
			EnqueueCup(cup);
		}

		AddOn addOn = draggable.GetComponent<AddOn>();
		if (addOn != null) {
			AddOn(addOn.AddOnData);
			Destroy(draggable.gameObject);
			EventManager.Instance.TriggerEvent(new TutorialConditionEvent("SERVING_CUP_START_ADDON_ADD"));
		}

		Rune rune = draggable.GetComponent<Rune>();
		if (rune != null) {
			CastRune(rune);
			myDraggable.isDraggable = false;
			contentDelegate.CupShouldWait();
			EventManager.Instance.TriggerEvent(new TutorialConditionEvent("SERVING_CUP_START_RUNE_ADD"));
		}
	}

	public void DidRemove(Draggable draggable) {

	}

	/// <summary>
	/// While dragged, the cup is enlarged and drawn at order 360 above the table. DidEndDrag
	/// restores -60 and resets the scale only when the drop failed.
	/// </summary>
	public void DidBeginDrag(Draggable draggable) {
		this.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
		SetZOrder(360);

		// PLAY SELECTION SOUND HERE
		audioSource.clip = selectAudio[Random.Range(0, selectAudio.Count)];
		AudioManager.PlaySFX(audioSource);
	}

	public void DidEndDrag(Draggable draggable, bool didDrop) {
		if (!didDrop) {
			transform.localScale = Vector3.one;
		}

		SetZOrder(-60);
	}

	/// <summary>
	/// Starts the next fill layer, indexed by currentFill, so the capacity check in ShouldAllowDrop
	/// must keep it below the number of fill sprites and progress tables. The liquid takes the
	/// fill's primary colour and the surface takes its secondary colour.
	/// </summary>
	public void StartPour(Fill fill) {
		currentFiller = fills[currentFill];
		currentFiller.gameObject.SetActive(true);
		currentFiller.color = fill.Primary;
		topSprite.color = fill.Secondary;

		currentFillerData = progressFills[currentFill];
		currentFiller.material.SetFloat("_UseDiagonal", 0);
		currentFiller.material.SetFloat("_Progress", 0);
	}

	public void FillProgress(float progress) {
		// SET THE PROGRESS OF THE FILL ON THE CURRENT ONE
		currentFiller.material.SetFloat("_Progress", progress);
		// The surface sprite follows the liquid: its position and scale for the given progress
		// come from the current layer's progress table.
		ScaleFillerData sF = currentFillerData.DataForPercent(progress);
		topSprite.transform.localPosition = sF.position;
		topSprite.transform.localScale = sF.scale;
	}

	/// <summary>
	/// Snaps the layer to fully filled, then Fill advances currentFill so that the next StartPour
	/// uses the next layer.
	/// </summary>
	public void OnPour(Cup cup) {
		ScaleFillerData sF = currentFillerData.DataForPercent(1.0f);
		currentFiller.material.SetFloat("_Progress", 1);
		topSprite.transform.localPosition = sF.position;
		topSprite.transform.localScale = sF.scale;
		Fill(cup.FillData);
	}

	/// <summary>
	/// Drops the finished cup from the queue, returns its slot to CupArea and recycles it before
	/// moving on.
	/// </summary>
	public void DidFinishPour(Cup cup) {
		pourables.RemoveTop();

		CupArea.ReturnCup(cup.cupIndex);
		ObjectRecycler.Despawn(cup.gameObject);

		contentDelegate.CupFreeWait();

		NextQueued();
	}

	/// <summary>
	/// When the queue is empty, pouring ends, dragging is re-enabled, and the content change that
	/// AddOn held back is reported once.
	/// </summary>
	public void NextQueued() {
		if (pourables.CupCount == 0) {
			isPouring = false;
			myDraggable.isDraggable = true;
			if (contentDelegate != null) {
				contentDelegate.DidChangeCupContents(cupData, tablePosition);
			}
		} else {
			PourNextCup();
		}
	}

	/// <summary>
	/// The cup is parented to fillPoint, whose position SetCupDetail took from the cup detail, and
	/// it stays locked until its pour ends.
	/// </summary>
	private void PourCup(Cup cup) {
		cup.draggable.transform.SetParent(fillPoint);
		cup.draggable.transform.localPosition = Vector3.zero;
		cup.draggable.transform.localScale = Vector3.one;
		cup.targetCup = this;
		cup.Pour();
		isPouring = true;
		myDraggable.isDraggable = false;
		EventManager.Instance.TriggerEvent(new TutorialConditionEvent("SERVING_CUP_START_FILL_ADD"));
	}

	public void PourNextCup() {
		PourCup(pourables.PeekCup());
	}

	/// <summary>
	/// Fixes the queued cup at order -60 and disables its dragging. Pouring starts at once only if
	/// no pour is running; otherwise NextQueued picks the cup up later.
	/// </summary>
	public void EnqueueCup(Cup cup) {
		pourables.AddCup(cup);
		cup.endZOrder = -60;
		cup.SetZOrder(cup.endZOrder);
		contentDelegate.CupShouldWait();
		cup.draggable.isDraggable = false;

		if (isPouring == false) {
			PourNextCup();
		}
	}

	public void OnRune(Rune rune) {
		cupData.AddRune(rune.RuneData);
	}

	/// <summary>
	/// Ends a rune cast: undoes the lock set in DidDrop and reports the change unless a pour is
	/// still running.
	/// </summary>
	public void DidApplyRune(Rune rune) {
		Destroy(rune.gameObject);
		contentDelegate.CupFreeWait();
		myDraggable.isDraggable = true;
		if (contentDelegate != null && isPouring == false) {
			contentDelegate.DidChangeCupContents(cupData, tablePosition);
		}
	}

	/// <summary>
	/// Keeps the add-on key beside its renderer so that SetZOrder can look up the per-key layer
	/// offset.
	/// </summary>
	public class AddOnSpritePair {
		public SpriteRenderer spriter;
		public string key;
		public AddOnSpritePair(SpriteRenderer spriter, string key) {
			this.spriter = spriter;
			this.key = key;
		}
	}
}
