// Stand-in for Unity's UI canvas scaler (UnityEngine.UI.CanvasScaler): the scale settings of a canvas, kept as data.
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
    public class CanvasScaler : UIBehaviour {
        protected float m_ScaleFactor = 1f;
        protected Vector2 m_ReferenceResolution = new Vector2(800f, 600f);

        public float scaleFactor { get { return m_ScaleFactor; } set { m_ScaleFactor = value; } }
        public Vector2 referenceResolution { get { return m_ReferenceResolution; } set { m_ReferenceResolution = value; } }
    }
}
