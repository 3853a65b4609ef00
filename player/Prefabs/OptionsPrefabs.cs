using UnityEngine;
using static Build;

public static partial class Prefabs
{
    public static GameObject OptionsFrame()
    {
        return Frame<OptionsFrame>("OptionsFrame", null).gameObject;
    }

    public static GameObject ReviewFrame()
    {
        return Frame<TalnoRa.UI.ScalingFrame>("ReviewFrame", null).gameObject;
    }

    public static GameObject GrantPermissionsFrame()
    {
        return Frame<GrantPermissionFrame>("GrantPermissionsFrame", null).gameObject;
    }

}
