namespace Bribedex.Mobile
{
    /// <summary>
    /// The screen shapes Device tells apart.
    /// </summary>
    public enum AspectRatio
    {
        _4x3,
        _16x9,
        _16x10
    }
}
