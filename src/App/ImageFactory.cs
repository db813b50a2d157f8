using System.Drawing;

namespace App
{
    /// <summary>
    /// Makes a BitmapHolder from an image file.
    /// </summary>
    internal class ImageFactory
    {
        public BitmapHolder Load(string path)
        {
            return new BitmapHolder(new Bitmap(path), false);
        }
    }
}
