using UnityEngine;
using static Build;

public static partial class Prefabs
{
    public static GameObject PauseFrame()
    {
        return Frame<PauseFrame>("PauseFrame", null).gameObject;
    }

}
