// Stand-in for Unity's UI base component (UnityEngine.EventSystems.UIBehaviour): overridable engine messages.
namespace UnityEngine.EventSystems {
    public abstract class UIBehaviour : MonoBehaviour {
        // The engine calls these by reflection like any message; subclasses override them.
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }

        // Enabled and its object active in the hierarchy.
        public virtual bool IsActive() {
            return enabled && gameObject != null && gameObject.activeInHierarchy;
        }
    }
}
