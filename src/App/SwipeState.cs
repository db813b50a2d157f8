namespace App
{
    /// <summary>
    /// A page keeps its drag in its own fields; nothing is held here.
    /// </summary>
    public class SwipeState
    {
    }
}
