/// <summary>
/// The particle effect an achievement item plays, by grade.
/// </summary>
public enum AchievementParticleType {
    Bronze,
    Silver,
    Gold,
    Crystal
}
