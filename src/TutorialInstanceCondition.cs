using System;

/// <summary>
/// A tutorial bound to one moment of the game, named like "VENUE0_DAY0_START", "VENUE1_DAY2_END"
/// or "VENUE0_DAY1_SHOPENTER".
/// </summary>
[Serializable]
public class TutorialInstanceCondition : TutorialCondition {
    public string eventKey;
}
