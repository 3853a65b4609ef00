/// <summary>
/// Event that carries a coin amount, as a float, through the event system.
/// </summary>
public class CoinChangeEvent : GameEvent{
	public float coins;
	
	public CoinChangeEvent(float coins){
		this.coins = coins;
	}
}
