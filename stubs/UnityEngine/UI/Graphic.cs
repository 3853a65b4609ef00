// Stand-in for Unity's UI graphic base (UnityEngine.UI.Graphic): colour, material and the RectTransform it draws in.
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
    public abstract class Graphic : UIBehaviour {
        // The canvas's shared default material, handed out while no material is set (as Unity does).
        static Material s_DefaultGraphicMaterial;

        protected Material m_Material;
        protected Color m_Color = Color.white;
        // The colour a CrossFadeColor ends at (Unity tints the canvas renderer; Graphic.color is left alone).
        protected Color m_CrossFadeColor = Color.white;

        public static Material defaultGraphicMaterial {
            get {
                if (s_DefaultGraphicMaterial == null) {
                    s_DefaultGraphicMaterial = new Material(Shader.Find("UI/Default"));
                    s_DefaultGraphicMaterial.name = "Default UI Material";
                }
                return s_DefaultGraphicMaterial;
            }
        }

        public virtual Material defaultMaterial { get { return defaultGraphicMaterial; } }

        public virtual Color color {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public virtual Material material {
            get { return m_Material != null ? m_Material : defaultMaterial; }
            set { m_Material = value; }
        }

        public RectTransform rectTransform {
            get {
                RectTransform rt = transform as RectTransform;
                return rt != null ? rt : GetComponent<RectTransform>();
            }
        }

        public Color crossFadeColor { get { return m_CrossFadeColor; } }

        public virtual void SetNativeSize() { }

        // There are no frames of tweening here: the target colour applies at once.
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) {
            m_CrossFadeColor = useAlpha ? targetColor : new Color(targetColor.r, targetColor.g, targetColor.b, m_CrossFadeColor.a);
        }
    }

    public abstract class MaskableGraphic : Graphic {
    }
}
