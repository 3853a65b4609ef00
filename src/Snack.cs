/*
 * A grill snack that the player drags once it is cooked. Cook runs a coroutine that shows the
 * uncooked sprite with sparks and a sound, waits the given time, then swaps to the cooked sprite,
 * starts smoke and unlocks dragging. Dragging raises the snack above other layers and reports
 * tutorial events.
 */
using UnityEngine;
using System.Collections;
using Lanretor.AssetLoader;
using Lanretor.Touch;
using Lanretor.Recycler;
using Bribedex;

[RequireComponent(typeof(Draggable))]
public class Snack : MonoBehaviour, IDraggable
{
	public int basePosition;
	public bool isCooked;
	[SerializeField]
	private SpriteRenderer asset;
	[SerializeField]
	private ParticleSystem smokeParticle;
	[SerializeField]
	private ParticleSystem sparkParticle;

	private Sprite cooked;
	private Sprite uncooked;

	public string snackKey;

	public float price;

	/// <summary>
	/// Non-null while cooking, so Cook calls made during a cook are ignored.
	/// </summary>
	private Coroutine cookingRoutine;

	private Draggable draggable;

	[SerializeField]
	private AudioSource audioSource;
	[SerializeField]
	private AudioClip cookClip;
	[SerializeField]
	private AudioClip doneClip;
	[SerializeField]
	private AudioClip selectClip;
	
	void Awake () {
		draggable = GetComponent<Draggable>();
		draggable.dragDelegate = this;
	}

	public void SetSprites(Sprite uncooked, Sprite cooked) {
		this.cooked = cooked;
		this.uncooked = uncooked;
		var particleSetter = GetComponent<ParticleAssetPlacer>();
		if (particleSetter) {
			particleSetter.ReplaceAssets(null);
		}
	}

	private void SetCooked(bool isCooked) {
		// use this to replace the image
		if (isCooked) {
			asset.sprite = cooked;
		} else {
			asset.sprite = uncooked;
		}
	}

	public void Cook(float duration) {
		if (cookingRoutine == null) {
			cookingRoutine = StartCoroutine(CookingRoutine(duration));
		}
	}

	/// <summary>
	/// Particles sit one order above the sprite, for example 66 for the grill order of 65 that
	/// SnackMaker uses.
	/// </summary>
	public void SetZOrder(int zOrder) {
		asset.sortingOrder = zOrder;
		var renderer = smokeParticle.gameObject.GetComponent<ParticleSystemRenderer>();
		renderer.sortingOrder = zOrder + 1;
		renderer = sparkParticle.gameObject.GetComponent<ParticleSystemRenderer>();
		renderer.sortingOrder = zOrder + 1;
	}

	/// <summary>
	/// Dragging stays disabled for the whole duration. The tutorial key is DID_COOK_ followed by
	/// snackKey.
	/// </summary>
	private IEnumerator CookingRoutine(float duration) {
		isCooked = false;
		SetCooked(isCooked);
		draggable.isDraggable = isCooked;

		audioSource.clip = cookClip;
		AudioManager.PlaySFX(audioSource);

		sparkParticle.Play();
		yield return new WaitForSeconds(duration);
		sparkParticle.Stop();
		smokeParticle.Play();
		isCooked = true;
		SetCooked(isCooked);
		draggable.isDraggable = isCooked;

		cookingRoutine = null;

		EventManager.Instance.TriggerEvent(new TutorialConditionEvent("DID_COOK_" + snackKey));

		audioSource.clip = doneClip;
		AudioManager.PlaySFX(audioSource);
	}

	public void DidBeginDrag(Draggable draggable) {
		SetZOrder(360);
		EventManager.Instance.TriggerEvent(new TutorialConditionEvent("SNACK_BEGIN_DRAG"));
		transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
		audioSource.clip = selectClip;
		AudioManager.PlaySFX(audioSource);
	}

	/// <summary>
	/// Scale is reset either way; success and failure fire different tutorial events.
	/// </summary>
	public void DidEndDrag(Draggable draggable, bool didDrop) {
		transform.localScale = Vector3.one;
		if (didDrop) {
			EventManager.Instance.TriggerEvent(new TutorialConditionEvent("SNACK_SUCCESS_DROP"));
		} else {
			EventManager.Instance.TriggerEvent(new TutorialConditionEvent("SNACK_FAIL_DROP"));
		}
	}
}
