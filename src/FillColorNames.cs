/// <summary>
/// Names of the potion colours, keyed by Fill.FillValue: a mask of the five base colours (red 1,
/// yellow 2, blue 4, white 8, black 16) with mixes as bit sums, e.g. orange = red | yellow = 3.
/// The names are those of the dispenser and fill unlock keys in DispenserManager.CheckAvailableFills.
/// StatsTracker casts a fill value (1 to 24) to this enum and keeps its name as the most sold colour.
/// </summary>
public enum FillColorNames {
    Red = 1,
    Yellow = 2,
    Orange = 3,
    Blue = 4,
    Violet = 5,
    Green = 6,
    Brown = 7,
    White = 8,
    Pink = 9,
    Cream = 10,
    Peach = 11,
    Cyan = 12,
    Lavender = 13,
    Lime = 14,
    Black = 16,
    Maroon = 17,
    Gold = 18,
    Rust = 19,
    Indigo = 20,
    Purple = 21,
    Olive = 22,
    Gray = 24
}
