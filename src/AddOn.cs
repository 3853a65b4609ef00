/*
 * Represents one add-on item that is spawned under the pointer and dragged onto a target. It holds
 * the data it carries and sizes its own collider and sprite. It reacts to Draggable callbacks by
 * growing while held and firing tutorial condition events named after how the drag ended.
 */
using UnityEngine;
using Lanretor.Touch;

public class AddOn : MonoBehaviour, IDraggable
{
    private AddOnData addOnData;
    public AddOnData AddOnData { get { return addOnData; } }
    private Draggable draggable;
    [SerializeField] private SpriteRenderer spriteRenderer;

    private void Awake()
    {
        draggable = GetComponent<Draggable>();
        // Registers this object to receive DidBeginDrag and DidEndDrag from the Draggable on the
        // same GameObject.
        draggable.dragDelegate = this;
    }

    public void SetRect(Vector2 offset, Vector2 size)
    {
        BoxCollider2D collider = GetComponent<BoxCollider2D>();
        collider.offset = offset;
        collider.size = size;
    }

    public void SetAddOnData(AddOnData data)
    {
        addOnData = data;
    }

    public void SetSprite(Sprite sprite)
    {
        spriteRenderer.sprite = sprite;
        // 360 is a higher sorting order than the bands that makers assign to their jars, sacks and
        // bags, which start at 120 and 180.
        spriteRenderer.sortingOrder = 360;
    }
    public void DidBeginDrag(Draggable draggable)
    {
        gameObject.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
        Bribedex.Singleton<EventManager>.Instance.TriggerEvent(new TutorialConditionEvent("ADDON_BEGIN_DRAG"));
        Debug.Log("ADD ON BEGIN DRAG");
    }

    public void DidEndDrag(Draggable draggable, bool didDrop)
    {
        gameObject.transform.localScale = Vector3.one;
        if (didDrop)
            Bribedex.Singleton<EventManager>.Instance.TriggerEvent(new TutorialConditionEvent("ADDON_SUCCESS_DROP"));
        else
            Bribedex.Singleton<EventManager>.Instance.TriggerEvent(new TutorialConditionEvent("ADDON_FAIL_DROP"));
    }
}
