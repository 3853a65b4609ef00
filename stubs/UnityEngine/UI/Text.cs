// Stand-in for Unity's UI text (UnityEngine.UI.Text): keeps its string in m_Text and answers a size estimate for layout.
using System;

namespace UnityEngine.UI {
    public class Text : MaskableGraphic, ILayoutElement {
        protected string m_Text = string.Empty;
        protected int m_FontSize = 14;
        protected float m_LineSpacing = 1f;

        public virtual string text {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }

        // No font is rendered: a glyph counts half the font size wide and a line the font size high.
        public virtual float preferredWidth {
            get {
                int longest = 0;
                foreach (string line in (text ?? string.Empty).Split('\n')) longest = Math.Max(longest, line.Length);
                return longest * m_FontSize * 0.5f;
            }
        }

        public virtual float preferredHeight {
            get {
                string t = text ?? string.Empty;
                if (t.Length == 0) return 0f;
                return t.Split('\n').Length * m_FontSize * m_LineSpacing;
            }
        }

        public virtual float minWidth { get { return 0f; } }
        public virtual float minHeight { get { return 0f; } }
        public virtual float flexibleWidth { get { return -1f; } }
        public virtual float flexibleHeight { get { return -1f; } }
    }
}
