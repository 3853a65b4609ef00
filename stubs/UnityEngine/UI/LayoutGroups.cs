// Stand-in for Unity's UI layout groups (UnityEngine.UI): padding, spacing and cell sizes kept as data (no layout pass runs).
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
    public abstract class LayoutGroup : UIBehaviour {
        protected RectOffset m_Padding = new RectOffset();

        /// <summary>
        /// The setters in these groups only store values; Unity's mark the layout dirty so it is
        /// rebuilt.
        /// </summary>
        public RectOffset padding {
            get { return m_Padding; }
            set { m_Padding = value; }
        }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup {
        protected float m_Spacing;

        public float spacing {
            get { return m_Spacing; }
            set { m_Spacing = value; }
        }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class GridLayoutGroup : LayoutGroup {
        protected Vector2 m_CellSize = new Vector2(100f, 100f);
        protected Vector2 m_Spacing = new Vector2(0f, 0f);

        public Vector2 cellSize {
            get { return m_CellSize; }
            set { m_CellSize = value; }
        }

        public Vector2 spacing {
            get { return m_Spacing; }
            set { m_Spacing = value; }
        }
    }
}
