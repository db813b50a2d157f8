namespace App
{
    /// <summary>
    /// Marks a control that can be placed on a page.
    /// </summary>
    public interface IDisplayItem
    {
    }
}
