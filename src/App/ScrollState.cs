namespace App
{
    /// <summary>
    /// A page keeps its offset and velocity in its own fields; nothing is held here.
    /// </summary>
    public class ScrollState
    {
    }
}
