// Stand-in for Unity's UI scroll view (UnityEngine.UI.ScrollRect): drags move the content; normalized positions read and move it.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        protected RectTransform m_Content;
        protected RectTransform m_Viewport;
        protected bool m_Horizontal = true;
        protected bool m_Vertical = true;
        protected ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
        protected Vector2 m_Velocity;
        bool m_Dragging;
        Vector2 m_PointerStartPosition;
        Vector2 m_ContentStartPosition;

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
        public RectTransform viewport { get { return m_Viewport; } set { m_Viewport = value; } }
        public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
        public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
        public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
        public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        // The rect the content is seen through: the viewport, else the content's parent, else this object.
        protected RectTransform viewRect {
            get {
                if (m_Viewport != null) return m_Viewport;
                // Unity goes straight from the viewport to this object's own RectTransform; the
                // step through the content's parent is this stub's own.
                if (m_Content != null && m_Content.parent is RectTransform) return (RectTransform) m_Content.parent;
                return transform as RectTransform;
            }
        }

        // Content and view extents along an axis, in the view's space (the content is taken to sit
        // directly in the view, unrotated and unscaled).
        void Bounds(int axis, out float viewMin, out float viewSize, out float contentMin, out float contentSize) {
            Rect v = viewRect != null ? viewRect.rect : new Rect(0f, 0f, 0f, 0f);
            Rect c = m_Content.rect;
            Vector3 lp = m_Content.localPosition;
            viewMin = axis == 0 ? v.x : v.y;
            viewSize = axis == 0 ? v.width : v.height;
            contentMin = (axis == 0 ? lp.x + c.x : lp.y + c.y);
            contentSize = axis == 0 ? c.width : c.height;
        }

        // 0 at the left/bottom end, 1 at the right/top end, as Unity computes it.
        float GetNormalizedPosition(int axis) {
            if (m_Content == null) return 0f;
            float viewMin, viewSize, contentMin, contentSize;
            Bounds(axis, out viewMin, out viewSize, out contentMin, out contentSize);
            if (contentSize <= viewSize) return viewMin > contentMin ? 1f : 0f;
            return (viewMin - contentMin) / (contentSize - viewSize);
        }

        // Moves the content so it shows that position; moves under 0.01 (and NaN) are ignored, as in Unity.
        void SetNormalizedPosition(float value, int axis) {
            if (m_Content == null) return;
            float viewMin, viewSize, contentMin, contentSize;
            Bounds(axis, out viewMin, out viewSize, out contentMin, out contentSize);
            float hiddenLength = contentSize - viewSize;
            float contentBoundsMinPosition = viewMin - value * hiddenLength;
            // Unity reads and moves anchoredPosition here; this stub moves localPosition instead.
            // Unity also raises onValueChanged later in LateUpdate, not at once as below.
            Vector3 lp = m_Content.localPosition;
            float current = axis == 0 ? lp.x : lp.y;
            float newLocalPosition = current + contentBoundsMinPosition - contentMin;
            if (Math.Abs(current - newLocalPosition) > 0.01f) {
                if (axis == 0) lp.x = newLocalPosition; else lp.y = newLocalPosition;
                m_Content.localPosition = lp;
                m_Velocity = axis == 0 ? new Vector2(0f, m_Velocity.y) : new Vector2(m_Velocity.x, 0f);
                m_OnValueChanged.Invoke(normalizedPosition);
            }
        }

        public float horizontalNormalizedPosition {
            get { return GetNormalizedPosition(0); }
            set { SetNormalizedPosition(value, 0); }
        }

        public float verticalNormalizedPosition {
            get { return GetNormalizedPosition(1); }
            set { SetNormalizedPosition(value, 1); }
        }

        public Vector2 normalizedPosition {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set { SetNormalizedPosition(value.x, 0); SetNormalizedPosition(value.y, 1); }
        }

        public virtual void OnBeginDrag(PointerEventData eventData) {
            if (!IsActive() || m_Content == null) return;
            m_PointerStartPosition = eventData.position;
            m_ContentStartPosition = m_Content.anchoredPosition;
            m_Dragging = true;
        }

        // The content follows the pointer on the enabled axes (screen units, canvas scale 1).
        public virtual void OnDrag(PointerEventData eventData) {
            if (!m_Dragging || !IsActive() || m_Content == null) return;
            // Unity converts the pointer into the view's local space, answers only the left button
            // and clamps or rubber-bands the content to its bounds; here the raw screen offset
            // moves it, with no bounds.
            Vector2 offset = new Vector2(eventData.position.x - m_PointerStartPosition.x, eventData.position.y - m_PointerStartPosition.y);
            Vector2 target = new Vector2(m_ContentStartPosition.x + offset.x, m_ContentStartPosition.y + offset.y);
            Vector2 current = m_Content.anchoredPosition;
            if (!m_Horizontal) target.x = current.x;
            if (!m_Vertical) target.y = current.y;
            if (target.x != current.x || target.y != current.y) {
                m_Content.anchoredPosition = target;
                m_OnValueChanged.Invoke(normalizedPosition);
            }
        }

        public virtual void OnEndDrag(PointerEventData eventData) {
            m_Dragging = false;
        }

        protected override void OnDisable() {
            m_Dragging = false;
            m_Velocity = new Vector2(0f, 0f);
            base.OnDisable();
        }
    }
}
