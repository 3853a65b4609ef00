/*
 * Data-free event PPFrameManager raises when a scene change begins.
 */
using UnityEngine;

public class ExitSceneEvent : GameEvent {
	
}
