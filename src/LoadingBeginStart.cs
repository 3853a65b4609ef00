/*
 * Empty GameEvent marker carrying no data; subscribers match on its type.
 */
using UnityEngine;

public class LoadingBeginStart : GameEvent {
	
}
