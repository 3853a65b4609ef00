using UnityEngine;
using static Build;

public static partial class Prefabs
{
    /// <summary>The daily goal: its text, countdown, the prize, and the 30-day calendar (one cell a day).</summary>
    public static GameObject DailyRewardFrame()
    {
        GameObject cell = Prefab("DailyRewardItem");
        Add<DailyRewardItem>(cell);
        return Frame<DailyRewardFrame>("DailyRewardFrame", "DAILYREWARDFRAME", ("rewardItemPrefab", cell)).gameObject;
    }

    public static GameObject DailyRewardCompleteFrame()
    {
        return Frame<DailyRewardCompleteFrame>("DailyRewardCompleteFrame", "DAILYREWARDCOMPLETEFRAME").gameObject;
    }
}
