// Stand-in for Unity's UI image (UnityEngine.UI.Image): keeps its sprite and fill; native size comes from the sprite.
namespace UnityEngine.UI {
    public class Image : MaskableGraphic, ILayoutElement {
        public enum Type { Simple, Sliced, Tiled, Filled }

        protected Sprite m_Sprite;
        protected Type m_Type = Type.Simple;
        protected float m_FillAmount = 1f;

        public Sprite sprite {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public Type type {
            get { return m_Type; }
            set { m_Type = value; }
        }

        // Clamped to 0..1 like Unity's.
        public float fillAmount {
            get { return m_FillAmount; }
            set { m_FillAmount = value < 0f ? 0f : (value > 1f ? 1f : value); }
        }

        // The sprite's pixel size (one pixel per unit); without a sprite nothing changes.
        public override void SetNativeSize() {
            if (m_Sprite == null) return;
            RectTransform rt = rectTransform;
            if (rt != null) rt.sizeDelta = new Vector2(m_Sprite.rect.width, m_Sprite.rect.height);
        }

        public virtual float preferredWidth { get { return m_Sprite != null ? m_Sprite.rect.width : 0f; } }
        public virtual float preferredHeight { get { return m_Sprite != null ? m_Sprite.rect.height : 0f; } }
        public virtual float minWidth { get { return 0f; } }
        public virtual float minHeight { get { return 0f; } }
        public virtual float flexibleWidth { get { return -1f; } }
        public virtual float flexibleHeight { get { return -1f; } }
    }
}
