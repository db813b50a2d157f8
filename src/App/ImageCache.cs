using System.Collections.Generic;

namespace App
{
    /// <summary>
    /// Skin images by path, each loaded once.
    /// </summary>
    internal static class ImageCache
    {
        private static Dictionary<string, SkinElement> elements = new Dictionary<string, SkinElement>();

        /// <summary>
        /// Returns the image, loading it on a miss; throws for a null or unloadable path.
        /// </summary>
        public static SkinElement Get(string path)
        {
            SkinElement element;
            if (!elements.TryGetValue(path, out element))
            {
                element = new SkinElement(path);
                elements[path] = element;
            }
            return element;
        }

        /// <summary>
        /// Loads the image into the cache; an image that cannot be loaded is left out.
        /// </summary>
        public static void Load(string path)
        {
            try
            {
                Get(path);
            }
            catch
            {
            }
        }
    }
}
