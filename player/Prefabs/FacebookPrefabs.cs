using UnityEngine;
using static Build;

public static partial class Prefabs
{
    public static GameObject FacebookFrame()
    {
        return Frame<TalnoRa.UI.ScalingFrame>("FacebookFrame", null).gameObject;
    }

    public static GameObject GetSaveFrame()
    {
        return Frame<GetSaveFrame>("GetSaveFrame", null).gameObject;
    }

}
