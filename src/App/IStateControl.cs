namespace App
{
    /// <summary>
    /// Marks a control that caches its look in a bitmap.
    /// </summary>
    public interface IStateControl
    {
    }
}
