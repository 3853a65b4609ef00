/*
 * Represents one booster that is spawned from a bag and dragged onto a target. It stores its
 * booster data and sprite and grows to 1.1 scale while held. When the drag ends it restores normal
 * scale and fires a tutorial success or failure event.
 */
using UnityEngine;
using Lanretor.Touch;

public class Booster : MonoBehaviour, IDraggable
{
    private BoosterData boosterData;
    public BoosterData BoosterData { get { return boosterData; } }
    private Draggable draggable;
    [SerializeField] private SpriteRenderer spriteRenderer;

    private void Awake()
    {
        draggable = GetComponent<Draggable>();
        // Registers for the drag callbacks of the Draggable on this same GameObject.
        draggable.dragDelegate = this;
    }

    public void SetBoosterData(BoosterData data)
    {
        boosterData = data;
    }

    public void SetSprite(Sprite sprite)
    {
        spriteRenderer.sprite = sprite;
        // 360 is a higher sorting order than the 180-based band that BoosterMaker gives its bag
        // layers.
        spriteRenderer.sortingOrder = 360;
    }

    public void DidBeginDrag(Draggable draggable)
    {
        gameObject.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
        Bribedex.Singleton<EventManager>.Instance.TriggerEvent(new TutorialConditionEvent("BOOSTER_BEGIN_DRAG"));
        Debug.Log("BOOSTER ON BEGIN DRAG");
    }

    public void DidEndDrag(Draggable draggable, bool didDrop)
    {
        gameObject.transform.localScale = Vector3.one;
        if (didDrop)
            Bribedex.Singleton<EventManager>.Instance.TriggerEvent(new TutorialConditionEvent("BOOSTER_SUCCESS_DROP"));
        else
            Bribedex.Singleton<EventManager>.Instance.TriggerEvent(new TutorialConditionEvent("BOOSTER_FAIL_DROP"));
    }
}
