/// <summary>
/// The currency an achievement pays.
/// </summary>
public enum AchievementRewardType {
    Coins,
    RubyGems,
    SapphireGems
}
