using UnityEngine;
using static Build;

public static partial class Scenes
{
    static void Comics()
    {
    }
}
