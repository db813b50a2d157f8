/*
 * Loads an image through a lazily created, shared ImageFactory and keeps its size and path. Draw
 * stretches the image into a rectangle, and disposing frees the picture.
 */
using System.Drawing;

namespace App
{
    internal sealed partial class ResourceHolder
    {
        /// <summary>
        /// Loads a PNG with its alpha channel.
        /// </summary>
        public static ResourceHolder Load(string path)
        {
            if (factory == null)
            {
                factory = new ImageFactory();
            }
            ResourceHolder holder = new ResourceHolder();
            holder.source = factory.Load(path);
            // The size is stored, so Size still answers after Dispose clears source.
            holder.size = holder.source.Picture.Size;
            holder.Tag = path;
            return holder;
        }

        public Size Size
        {
            get { return size; }
        }

        public void Draw(Graphics g, Rectangle bounds)
        {
            g.DrawImage(source.Picture, bounds);
        }

        private void Dispose(bool disposing)
        {
            // Only a disposing call frees the picture; in either case source is cleared and the
            // holder is marked disposed.
            if (disposing && source != null)
            {
                source.Picture.Dispose();
            }
            source = null;
            _disposed = true;
        }
    }
}
