using UnityEngine;
using static Build;

public static partial class Prefabs
{
    public static GameObject VenueFrame()
    {
        return Frame<VenueFrame>("VenueFrame", null).gameObject;
    }

    public static GameObject MapCoinsFrame()
    {
        return Frame<TalnoRa.UI.CoinFrame>("MapCoinsFrame", null).gameObject;
    }

    public static GameObject MapUIFrame()
    {
        return Frame<Lanretor.UI.MapFrame>("MapUIFrame", null).gameObject;
    }

    public static GameObject WatchAdFrame()
    {
        return Frame<WatchAdFrame>("WatchAdFrame", null).gameObject;
    }

}
