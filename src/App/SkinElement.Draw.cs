/*
 * Draws a skin image and reports its size. A PNG goes through its resource, and any other image
 * through a plain Bitmap drawn with Attributes.
 */
using System.Drawing;

namespace App
{
    public partial class SkinElement
    {
        // Loads a bitmap that is no PNG.
        private void LoadBitmap(string path)
        {
            bitmap = new Bitmap(path);
        }

        public void Draw(Graphics g, Rectangle bounds)
        {
            if (IsPng)
            {
                resource.Draw(g, bounds);
                return;
            }
            // The whole bitmap is scaled into bounds.
            g.DrawImage(bitmap, bounds, 0, 0, bitmap.Width, bitmap.Height, GraphicsUnit.Pixel, Attributes);
        }

        public int GetWidth()
        {
            return IsPng ? resource.Size.Width : bitmap.Width;
        }

        public int GetHeight()
        {
            return IsPng ? resource.Size.Height : bitmap.Height;
        }
    }
}
