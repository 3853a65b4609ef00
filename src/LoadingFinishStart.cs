/*
 * Raised by PPFrameManager.HideLoading just before the loading screen hides.
 */
using UnityEngine;

public class LoadingFinishStart : GameEvent {
	
}
