// Stand-in for the Unity engine's Canvas, CanvasGroup and RectTransformUtility (UnityEngine): UI root settings kept as data, and a plain screen-to-rectangle mapping.
namespace UnityEngine {
    public class Canvas : Behaviour {
        public Camera worldCamera { get; set; }
        public int sortingOrder { get; set; }
    }

    public class CanvasGroup : Behaviour {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public sealed class RectTransformUtility {
        // The screen point is taken to world space through the camera (as is, without one), then made relative to
        // the rectangle's position and scale. Rotation is not taken into account.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint) {
            localPoint = Vector2.zero;
            if (rect == null) return false;
            Vector3 world = cam != null ? cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0f)) : (Vector3)screenPoint;
            Vector3 origin = rect.position;
            Vector3 scale = rect.lossyScale;
            localPoint = new Vector2(scale.x != 0f ? (world.x - origin.x) / scale.x : 0f, scale.y != 0f ? (world.y - origin.y) / scale.y : 0f);
            return true;
        }
    }
}
