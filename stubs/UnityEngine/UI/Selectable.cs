// Stand-in for Unity's UI selectable (UnityEngine.UI.Selectable): interactable state and the state-transition hook.
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler {
        protected enum SelectionState { Normal, Highlighted, Pressed, Disabled }

        protected bool m_Interactable = true;
        protected ColorBlock m_Colors = ColorBlock.defaultColorBlock;
        protected Graphic m_TargetGraphic;
        bool m_IsPointerInside;
        bool m_IsPointerDown;

        public bool interactable {
            get { return m_Interactable; }
            set {
                if (m_Interactable == value) return;
                m_Interactable = value;
                DoStateTransition(currentSelectionState, false);
            }
        }

        public ColorBlock colors {
            get { return m_Colors; }
            set { m_Colors = value; DoStateTransition(currentSelectionState, false); }
        }

        public Graphic targetGraphic {
            get { return m_TargetGraphic; }
            set { m_TargetGraphic = value; }
        }

        // Interactable itself and no CanvasGroup above it that turns interaction off.
        public virtual bool IsInteractable() {
            if (!m_Interactable) return false;
            // Every CanvasGroup up to the root is checked here, whatever its ignoreParentGroups;
            // Unity's Selectable stops climbing at a group that ignores its parents.
            for (Transform t = transform; t != null; t = t.parent) {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && !group.interactable) return false;
            }
            return true;
        }

        protected SelectionState currentSelectionState {
            get {
                if (!IsInteractable()) return SelectionState.Disabled;
                if (m_IsPointerDown) return SelectionState.Pressed;
                if (m_IsPointerInside) return SelectionState.Highlighted;
                return SelectionState.Normal;
            }
        }

        protected override void OnEnable() {
            base.OnEnable();
            DoStateTransition(currentSelectionState, true);
        }

        protected override void OnDisable() {
            m_IsPointerDown = false;
            m_IsPointerInside = false;
            base.OnDisable();
        }

        // Tints the target graphic with the state's colour.
        protected virtual void DoStateTransition(SelectionState state, bool instant) {
            // Only colour tint is done in this stub; Unity picks tint, sprite swap, animation or
            // nothing by the selectable's transition setting.
            if (m_TargetGraphic == null) return;
            Color tint;
            switch (state) {
                case SelectionState.Highlighted: tint = m_Colors.highlightedColor; break;
                case SelectionState.Pressed: tint = m_Colors.pressedColor; break;
                case SelectionState.Disabled: tint = m_Colors.disabledColor; break;
                default: tint = m_Colors.normalColor; break;
            }
            float m = m_Colors.colorMultiplier;
            m_TargetGraphic.CrossFadeColor(new Color(tint.r * m, tint.g * m, tint.b * m, tint.a * m), instant ? 0f : m_Colors.fadeDuration, true, true);
        }

        public virtual void OnPointerDown(PointerEventData eventData) {
            // Any pointer button presses here; Unity's Selectable ignores buttons other than the
            // left one and also selects the object.
            if (!IsActive() || !IsInteractable()) return;
            m_IsPointerDown = true;
            DoStateTransition(currentSelectionState, false);
        }

        public virtual void OnPointerUp(PointerEventData eventData) {
            m_IsPointerDown = false;
            if (IsActive()) DoStateTransition(currentSelectionState, false);
        }

        public virtual void OnPointerEnter(PointerEventData eventData) {
            m_IsPointerInside = true;
            if (IsActive()) DoStateTransition(currentSelectionState, false);
        }

        public virtual void OnPointerExit(PointerEventData eventData) {
            m_IsPointerInside = false;
            if (IsActive()) DoStateTransition(currentSelectionState, false);
        }
    }
}
