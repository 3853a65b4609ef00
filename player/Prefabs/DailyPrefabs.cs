using UnityEngine;
using static Build;

public static partial class Prefabs
{
    public static GameObject DailyRewardFrame()
    {
        return Frame<DailyRewardFrame>("DailyRewardFrame", null).gameObject;
    }

    public static GameObject DailyRewardCompleteFrame()
    {
        return Frame<DailyRewardCompleteFrame>("DailyRewardCompleteFrame", null).gameObject;
    }

}
