using UnityEngine;
using static Build;

public static partial class Prefabs
{
    public static GameObject InAppFrame()
    {
        return Frame<InAppFrame>("InAppFrame", null).gameObject;
    }

    public static GameObject OffersFrame()
    {
        return Frame<OffersFrame>("OffersFrame", null).gameObject;
    }

    public static GameObject RemoveAdsFrame()
    {
        return Frame<RemoveAdsFrame>("RemoveAdsFrame", null).gameObject;
    }

    public static GameObject PurchaseFrame()
    {
        return Frame<PurchaseFrame>("PurchaseFrame", null).gameObject;
    }

}
