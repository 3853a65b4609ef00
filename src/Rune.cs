/*
 * Draggable rune piece. RuneSpawner gives it RuneData, which sets its sprite, attaches the rune's
 * particle effect and draws both at sorting order 360. Draggable reports begin and end of drag,
 * which scale the rune, play looping drag audio and raise tutorial events. CastRune, run once it
 * lands in the right cup, hides the rune and stops dragging, then tells cupTarget OnRune, plays
 * the drop sound and calls DidApplyRune half a second later.
 */
using System.Collections;
using System.Collections.Generic;
using Bribedex;
using Lanretor.AssetLoader;
using Lanretor.Touch;
using UnityEngine;

[RequireComponent(typeof(Draggable))]
public class Rune : MonoBehaviour, IDraggable {

    [SerializeField]
    SpriteRenderer image;

    [SerializeField]
    AudioSource audioSource;

    public ServingCup cupTarget;
    private RuneData _data;

    private GameObject draggableEffect;
    Draggable draggable;

    void Awake()
    {
        draggable = GetComponent<Draggable>();
        // Begin and end of drag reach the rune through dragDelegate; RuneSpawner sets the separate
        // draggableDelegate to receive drop results.
        draggable.dragDelegate = this;
    }

    public RuneData RuneData{ get{ return _data; } }

    public void SetRuneData(RuneData data){
        _data = data;
        image.sprite = data.Sprite;
        // The sprite and every particle renderer share order 360, so the effect draws at the same
        // depth as the rune above lower-ordered sprites in its layer.
        image.sortingOrder = 360;

        draggableEffect = Instantiate(data.spriteEffect);
        draggableEffect.transform.SetParent(transform);
        draggableEffect.transform.localPosition = new Vector3(0f, 0f, 0f);
        List<ParticleSystem> particleSystems = draggableEffect.GetComponent<RuneEffect>().particleSystems;
        List<ParticleSystemRenderer> particleSystemsRenderers = new List<ParticleSystemRenderer>();
        foreach (ParticleSystem particleSystem in particleSystems)
        {
            particleSystemsRenderers.Add(particleSystem.GetComponent<ParticleSystemRenderer>());
        }
        for (int i = 0; i < particleSystemsRenderers.Count; i++)
        {
            particleSystemsRenderers[i].sortingOrder = 360;
        }
    }

    // this runs when rune is dropped in correct cup
    public void CastRune(){
        draggableEffect.SetActive(false);
        Color imageColor = image.color;
        // Alpha 0 only hides the sprite; the object stays active so the coroutine below can run.
        imageColor.a = 0f;
        image.color = imageColor;
        draggable.isDraggable = false;
        StartCoroutine(AnimationRoutine());
    }

    IEnumerator AnimationRoutine(){
        // The cup is told first, and DidApplyRune follows only after the drop sound has had 0.5
        // seconds to play.
        OnRuneApply();

        audioSource.clip = _data.dropAudio;
        AudioManager.PlaySFX(audioSource);
        yield return new WaitForSeconds(0.5f);

        DidApplyRune();
    }

    void OnRuneApply(){
        cupTarget.OnRune(this);
    }

    void DidApplyRune(){
        cupTarget.DidApplyRune(this);
    }

    public void DidBeginDrag(Draggable draggable){
        transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
        EventManager.Instance.TriggerEvent(new TutorialConditionEvent("RUNE_BEGIN_DRAG"));
        Debug.Log("ADD ON BEGIN DRAG");
        audioSource.clip = _data.dragAudio;
        // The drag clip loops for as long as it keeps playing; CastRune later swaps in dropAudio
        // on the same source.
        audioSource.loop = true;
        AudioManager.PlayAudioSource(audioSource);
    }

	public void DidEndDrag(Draggable draggable, bool didDrop){
		// Scale returns to 1 whether or not the drop succeeded; didDrop only selects which
		// tutorial event fires.
		transform.localScale = new Vector3(1f, 1f, 1f);

        if(didDrop){
            EventManager.Instance.TriggerEvent(new TutorialConditionEvent("RUNE_SUCCESS_DROP"));
        }else{
            EventManager.Instance.TriggerEvent(new TutorialConditionEvent("RUNE_FAIL_DROP"));
        }
	}
}
