/// <summary>
/// Event with no data, where its type alone is the signal.
/// </summary>
public class TimeRoutineEvent : GameEvent{
	public TimeRoutineEvent(){
		
	}
}
