using UnityEngine;
using static Build;

public static partial class Prefabs
{
    public static GameObject StatsFrame()
    {
        return Frame<StatsFrame>("StatsFrame", null).gameObject;
    }

    public static GameObject AchievementsFrame()
    {
        return Frame<AchievementsFrame>("AchievementsFrame", null).gameObject;
    }

    public static GameObject QuestRewardFrame()
    {
        return Frame<GoogleQuestRewardFrame>("QuestRewardFrame", null).gameObject;
    }

}
