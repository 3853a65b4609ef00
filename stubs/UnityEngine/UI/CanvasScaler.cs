// Stand-in for Unity's UI canvas scaler (UnityEngine.UI.CanvasScaler): the component a canvas scales with, found but
// not read.
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
    public class CanvasScaler : UIBehaviour {
    }
}
