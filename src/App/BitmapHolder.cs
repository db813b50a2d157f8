/*
 * Wraps a Bitmap with its width and height, either creating a blank one of a given size or taking
 * an existing one, copied or shared.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace App
{
    public class BitmapHolder
    {
        public Bitmap Picture;
        private BitmapData bitmapData;
        private int height;
        private int width;
        private int Bpp = 0;
        private Byte[] bytes;
        private bool useAsReference;

        public BitmapHolder(int width, int height)
        {
            this.width = width;
            this.height = height;
            this.Picture = new Bitmap(width, height);
        }


        public BitmapHolder(Bitmap bitmap, Boolean copy)
        {
            this.width = bitmap.Width;
            this.height = bitmap.Height;

            // With copy true, new Bitmap(bitmap) makes an independent image, so the caller can
            // dispose the source; with false both holders share one Bitmap object.
            if (copy)
                this.Picture = new Bitmap(bitmap);
            else
                this.Picture = bitmap;
        }

    }
}
