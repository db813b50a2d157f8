namespace App
{
    /// <summary>
    /// Marks a skin style.
    /// </summary>
    public interface IStyle
    {
    }
}
