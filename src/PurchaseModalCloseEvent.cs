/*
 * Raised when a PurchaseFrame closes; RemoveAdsFrame listens for it.
 */
using UnityEngine;

public class PurchaseModalCloseEvent : GameEvent {
	
}
