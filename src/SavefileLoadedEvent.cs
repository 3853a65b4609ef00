/*
 * Event that PlayfabManager raises after reading the server save. It tells listeners which
 * LoadSaveAction to take, with a message key and the scene to go to. The four constructors cover
 * the payloads used: none, bonus coins, a save to apply, or a Facebook user ID. Fields left out
 * get false, null, an empty string or 0.
 */
using UnityEngine;

public class SavefileLoadedEvent : GameEvent
{
	public LoadSaveAction action;
	public string message;
	public string sceneRedirection;
	/// <summary>
	/// Set to true only by the five- and six-argument constructors, which PlayfabManager uses for
	/// ReplaceSave and ResetSave.
	/// </summary>
	public bool cancellable;
	public PlayfabSaveData saveData;
	public string facebookUserId;
	/// <summary>
	/// Coins granted with LinkFacebook; 0 for every other action.
	/// </summary>
	public int bonusCoins;

	public SavefileLoadedEvent(LoadSaveAction action, string message, string sceneRedirection)
	{
		this.action = action;
		this.message = message;
		this.sceneRedirection = sceneRedirection;
		this.cancellable = false;
		this.saveData = null;
		this.facebookUserId = string.Empty;
		this.bonusCoins = 0;
	}

	public SavefileLoadedEvent(LoadSaveAction action, string message, string sceneRedirection, int bonusCoins)
	{
		this.action = action;
		this.message = message;
		this.sceneRedirection = sceneRedirection;
		this.cancellable = false;
		this.saveData = null;
		this.facebookUserId = string.Empty;
		this.bonusCoins = bonusCoins;
	}

	public SavefileLoadedEvent(LoadSaveAction action, string message, string sceneRedirection, bool cancellable, PlayfabSaveData saveData)
	{
		this.action = action;
		this.message = message;
		this.sceneRedirection = sceneRedirection;
		this.cancellable = cancellable;
		this.saveData = saveData;
		this.facebookUserId = string.Empty;
		this.bonusCoins = 0;
	}

	public SavefileLoadedEvent(LoadSaveAction action, string message, string sceneRedirection, bool cancellable, string facebookUserId)
	{
		this.action = action;
		this.message = message;
		this.sceneRedirection = sceneRedirection;
		this.cancellable = cancellable;
		this.saveData = null;
		this.facebookUserId = facebookUserId;
		this.bonusCoins = 0;
	}
}
