// Stand-in for Unity's UI dropdown (UnityEngine.UI.Dropdown): a list of options, the chosen index and its caption.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI {
    public class Dropdown : Selectable {
        [Serializable]
        public class OptionData {
            string m_Text;
            Sprite m_Image;

            public OptionData() { }
            public OptionData(string text) { m_Text = text; }
            public OptionData(Sprite image) { m_Image = image; }
            public OptionData(string text, Sprite image) { m_Text = text; m_Image = image; }

            public string text { get { return m_Text; } set { m_Text = value; } }
            public Sprite image { get { return m_Image; } set { m_Image = value; } }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int> { }

        protected Text m_CaptionText;
        protected Image m_CaptionImage;
        protected List<OptionData> m_Options = new List<OptionData>();
        protected int m_Value;
        protected DropdownEvent m_OnValueChanged = new DropdownEvent();

        public Text captionText { get { return m_CaptionText; } set { m_CaptionText = value; RefreshShownValue(); } }
        public Image captionImage { get { return m_CaptionImage; } set { m_CaptionImage = value; RefreshShownValue(); } }

        public List<OptionData> options {
            get { return m_Options; }
            set { m_Options = value ?? new List<OptionData>(); RefreshShownValue(); }
        }

        public DropdownEvent onValueChanged {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        // As Unity: the same index or an empty list changes nothing; otherwise clamped to the options and told.
        public int value {
            get { return m_Value; }
            set {
                if (value == m_Value || m_Options.Count == 0) return;
                m_Value = Math.Max(0, Math.Min(m_Options.Count - 1, value));
                RefreshShownValue();
                m_OnValueChanged.Invoke(m_Value);
            }
        }

        // The caption shows the chosen option (empty when there is none).
        public void RefreshShownValue() {
            // Unity clamps an out-of-range index to the last option, so a list shrunk below the
            // chosen index still shows an option there; here such an index gives an empty caption
            // and hides the image.
            OptionData data = (m_Value >= 0 && m_Value < m_Options.Count) ? m_Options[m_Value] : null;
            if (m_CaptionText != null) m_CaptionText.text = data != null && data.text != null ? data.text : string.Empty;
            if (m_CaptionImage != null) {
                m_CaptionImage.sprite = data != null ? data.image : null;
                m_CaptionImage.enabled = m_CaptionImage.sprite != null;
            }
        }
    }
}
