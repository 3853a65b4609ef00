/*
 * A UI Text whose assigned text and inspector-set text are treated as localization keys and
 * replaced by LanguageManager's translated value.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class TextLocalizer : Text
{
    public override string text
    {
        set
        {
            m_Text = LanguageManager.Instance.GetTextValue(value);
        }
    }

    // Use this for initialization
    void Start()
    {
        m_Text = LanguageManager.Instance.GetTextValue(m_Text);
    }
}
