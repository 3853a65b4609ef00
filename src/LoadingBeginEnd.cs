/*
 * Empty GameEvent marker with no fields; only its type distinguishes it.
 */
using UnityEngine;

public class LoadingBeginEnd : GameEvent {
	
}
