/// <summary>
/// Event that carries a count of customers served through the event system.
/// </summary>
public class CustomerServeEvent : GameEvent{
	public int customers;
	
	public CustomerServeEvent(int customers){
		this.customers = customers;
	}
}
