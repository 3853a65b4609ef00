/*
 * Passes the modal's "more currency" action to the assigned purchaser, and does nothing when none
 * is assigned.
 */
using UnityEngine;

public class GuestPurchaseModal : ShopPurchaseModal
{
	public ICurrencyPurchase purchaser;

	public override void PurchaseMoreCurrency() {
		if (purchaser != null) {
			purchaser.DidPressMore (type);
		}
	}
}
