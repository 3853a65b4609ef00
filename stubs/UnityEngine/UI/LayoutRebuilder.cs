// Stand-in for Unity's UI layout rebuilder (UnityEngine.UI.LayoutRebuilder): no layout pass runs headless, so marking does nothing.
namespace UnityEngine.UI {
    public static class LayoutRebuilder {
        public static void MarkLayoutForRebuild(RectTransform rect) { }
    }
}
