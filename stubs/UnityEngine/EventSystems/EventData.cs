// Stand-in for Unity's UI event data (UnityEngine.EventSystems): what a pointer or drag handler is given.
namespace UnityEngine.EventSystems {
    public abstract class AbstractEventData {
        protected bool m_Used;

        public virtual void Reset() { m_Used = false; }
        public virtual void Use() { m_Used = true; }
        public virtual bool used { get { return m_Used; } }
    }

    public class BaseEventData : AbstractEventData { }

    // Filled by whoever sends the event (the player's input, or a test).
    public class PointerEventData : BaseEventData {
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        // The object being dragged (the one that received OnBeginDrag).
        public GameObject pointerDrag { get; set; }
        public bool dragging { get; set; }
    }
}
