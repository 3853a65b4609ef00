// Stand-in for Unity's UI layout element (UnityEngine.UI.LayoutElement): sizes set by hand; -1 means unset.
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
    public class LayoutElement : UIBehaviour, ILayoutElement {
        protected float m_MinWidth = -1f;
        protected float m_MinHeight = -1f;
        protected float m_PreferredWidth = -1f;
        protected float m_PreferredHeight = -1f;
        protected float m_FlexibleWidth = -1f;
        protected float m_FlexibleHeight = -1f;

        /// <summary>
        /// These setters only store the value; Unity's also mark the layout for rebuild when the
        /// value changes.
        /// </summary>
        public virtual float minWidth { get { return m_MinWidth; } set { m_MinWidth = value; } }
        public virtual float minHeight { get { return m_MinHeight; } set { m_MinHeight = value; } }
        public virtual float preferredWidth { get { return m_PreferredWidth; } set { m_PreferredWidth = value; } }
        public virtual float preferredHeight { get { return m_PreferredHeight; } set { m_PreferredHeight = value; } }
        public virtual float flexibleWidth { get { return m_FlexibleWidth; } set { m_FlexibleWidth = value; } }
        public virtual float flexibleHeight { get { return m_FlexibleHeight; } set { m_FlexibleHeight = value; } }
    }
}
