/// <summary>
/// Phase of the running tutorial, announced by TutorialPhaseChange.
/// </summary>
public enum TutorialPhase {
    Started,
    Ended
}
