namespace Hosting
{
    /// <summary>
    /// What a plugin assembly derives from; the host creates every public non-abstract subclass
    /// it finds.
    /// </summary>
    public abstract class Plugin
    {
    }
}
