/// <summary>
/// Phases of a business day, in the order GameManager runs them.
/// </summary>
public enum GamePhase {
    Invalid,
    Intro,
    Game,
    Outro,
    Postgame
}
