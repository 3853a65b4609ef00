/*
 * Holds a product id, its reward kind and the granted amount, all set by the constructor.
 */
using UnityEngine;

public class InAppProduct
{
    public string productId;
    public InAppType type;
    public int quantity;

    public InAppProduct(string productId, InAppType type, int quantity)
    {
        this.productId = productId;
        this.type = type;
        this.quantity = quantity;
    }
}
