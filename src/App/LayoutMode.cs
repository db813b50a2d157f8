namespace App
{
    /// <summary>
    /// Where a control places its content.
    /// </summary>
    public enum LayoutMode
    {
        Center,
        Stretch,
        Left,
        TopLeft,
        TopCenter,
        TopRight,
        BottomLeft,
        BottomCenter,
        BottomRight,
    }
}
