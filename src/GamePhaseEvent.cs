/// <summary>
/// Event that carries the game phase being announced through the event system.
/// </summary>
public class GamePhaseEvent : GameEvent{
	public GamePhase phase;
	
	public GamePhaseEvent(GamePhase phase){
		this.phase = phase;
	}
}
