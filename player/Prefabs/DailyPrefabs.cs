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

    /// <summary>The met goal's reward: its animation's event calls ReceiveReward, and the coins fly to the top bar.</summary>
    public static GameObject DailyRewardCompleteFrame()
    {
        GameObject prefab = Frame<DailyRewardCompleteFrame>("DailyRewardCompleteFrame", "DAILYREWARDCOMPLETEFRAME").gameObject;
        EngineHost.AddAnimationEvent(prefab.AddComponent<Animator>(), 0.5f, "ReceiveReward");
        return prefab;
    }
}
