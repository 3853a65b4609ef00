/// <summary>
/// Event that carries a time value, as a float, through the event system.
/// </summary>
public class TimeChangeEvent : GameEvent{
	public float time;
	
	public TimeChangeEvent(float time){
		this.time = time;
	}
}
