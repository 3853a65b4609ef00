// Part of the Unity engine stand-in (UnityEngine.EventSystems): the event system's pointer input. Nothing is drawn, so
// there is no UI raycast: the host names the UI object under the pointer (EngineHost.SetPointerTarget). Each frame the
// mouse turns into the handlers' calls on that object, or on the nearest parent that has them: pointer down and up, a
// click when released without a drag, and begin-drag, drag and end-drag once the held pointer moves past the threshold.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems {
    internal static class PointerInput {
        const float DragThreshold = 10f;

        internal static GameObject s_Target;
        static PointerEventData s_Data;

        // The enabled handlers of that kind on the object.
        static List<T> Handlers<T>(GameObject go) where T : class {
            List<T> found = new List<T>();
            foreach (Component c in go.GetComponents<Component>()) {
                Behaviour b = c as Behaviour;
                if (c is T handler && (b == null || b.isActiveAndEnabled)) found.Add(handler);
            }
            return found;
        }

        static GameObject HandlerObject<T>(GameObject go) where T : class {
            for (Transform t = go != null ? go.transform : null; t != null; t = t.parent) {
                if (Handlers<T>(t.gameObject).Count > 0) return t.gameObject;
            }
            return null;
        }

        static void Send<T>(GameObject go, Action<T> call) where T : class {
            if (go == null) return;
            foreach (T handler in Handlers<T>(go)) {
                try {
                    call(handler);
                } catch (Exception e) {
                    Engine.Report(e);
                }
            }
        }

        internal static void Process() {
            Vector3 mouse = Input.mousePosition;
            Vector2 position = new Vector2(mouse.x, mouse.y);
            if (Input.s_MouseDown && s_Target != null) {
                s_Data = new PointerEventData { position = position, pressPosition = position, pointerEnter = s_Target };
                s_Data.pointerPress = HandlerObject<IPointerDownHandler>(s_Target) ?? HandlerObject<IPointerClickHandler>(s_Target);
                s_Data.pointerDrag = HandlerObject<IDragHandler>(s_Target);
                Send<IPointerDownHandler>(s_Data.pointerPress, h => h.OnPointerDown(s_Data));
            }
            if (s_Data == null) return;
            PointerEventData data = s_Data;
            data.delta = position - data.position;
            data.position = position;
            if (!data.dragging && data.pointerDrag != null && (position - data.pressPosition).magnitude >= DragThreshold) {
                data.dragging = true;
                Send<IBeginDragHandler>(data.pointerDrag, h => h.OnBeginDrag(data));
            }
            if (data.dragging && (data.delta.x != 0f || data.delta.y != 0f)) Send<IDragHandler>(data.pointerDrag, h => h.OnDrag(data));
            if (!Input.s_MouseUp) return;
            s_Data = null;
            Send<IPointerUpHandler>(data.pointerPress, h => h.OnPointerUp(data));
            GameObject click = HandlerObject<IPointerClickHandler>(data.pointerEnter);
            if (data.dragging) Send<IEndDragHandler>(data.pointerDrag, h => h.OnEndDrag(data));
            else if (click != null && HandlerObject<IPointerClickHandler>(s_Target) == click) Send<IPointerClickHandler>(click, h => h.OnPointerClick(data));
        }

        internal static void Reset() {
            s_Target = null;
            s_Data = null;
        }
    }
}
