// Stand-in for Unity's UI layout interfaces (UnityEngine.UI): sizes an element offers and the calls a layout pass makes.
namespace UnityEngine.UI {
    public interface ILayoutElement {
        float minWidth { get; }
        float preferredWidth { get; }
        float flexibleWidth { get; }
        float minHeight { get; }
        float preferredHeight { get; }
        float flexibleHeight { get; }
    }

    public interface ILayoutController {
        void SetLayoutHorizontal();
        void SetLayoutVertical();
    }

    public interface ILayoutSelfController : ILayoutController { }
}
