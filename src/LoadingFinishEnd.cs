/*
 * Raised after the loading screen's exit animation; PushFrame waits for it.
 */
using UnityEngine;

public class LoadingFinishEnd : GameEvent {
	
}
