namespace TalnoRa.Constants
{
    /// <summary>
    /// Sprite sorting orders of the three walkways that walking customers are spread over. They lie
    /// in front of the waiting customers (-100) and behind the counter (-80).
    /// </summary>
    public enum SortingOrderGroup
    {
        Walkway_1 = -90,
        Walkway_2 = -89,
        Walkway_3 = -88
    }
}
