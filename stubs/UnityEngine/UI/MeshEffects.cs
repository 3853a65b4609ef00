// Stand-in for Unity's UI mesh effects (UnityEngine.UI): Shadow and Outline keep their colour; no mesh is built headless.
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
    // The vertex stream a mesh effect edits; nothing is drawn here, so it stays empty.
    public class VertexHelper { }

    public abstract class BaseMeshEffect : UIBehaviour {
        public abstract void ModifyMesh(VertexHelper vh);
    }

    public class Shadow : BaseMeshEffect {
        protected Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);

        public Color effectColor { get { return m_EffectColor; } set { m_EffectColor = value; } }

        public override void ModifyMesh(VertexHelper vh) { }
    }

    public class Outline : Shadow { }
}
