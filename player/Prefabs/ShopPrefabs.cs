using UnityEngine;
using static Build;

public static partial class Prefabs
{
    public static GameObject ShopFrame()
    {
        return Frame<ShopFrame>("ShopFrame", null).gameObject;
    }

    public static GameObject GuestFrame()
    {
        return Frame<GuestFrame>("GuestFrame", null).gameObject;
    }

    public static GameObject GachaFrame()
    {
        return Frame<GatchaMailFrame>("GachaFrame", null).gameObject;
    }

}
