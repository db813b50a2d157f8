/*
 * Loads one skin image from a path, keeping PNGs in a ResourceHolder and passing other files to
 * LoadBitmap; Dispose releases the holder, the bitmap and Attributes, and the finalizer also calls
 * it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
namespace App {
public partial class SkinElement : IDisposable {
    public SkinElement(string path) {
        // Extension match ignores case; PNG paths return before LoadBitmap runs.
        if (path.ToLower().EndsWith(".png")) {
            resource = ResourceHolder.Load(path);
            // IsPng is set only on this branch, so it stays false for every non-PNG path.
            IsPng = true;
            return;
        }
        LoadBitmap(path);
    }
    ~SkinElement() {
        Dispose();
    }
    public void Dispose() {
        if (resource != null) {
            resource.Dispose();
            // Nulling the field lets a later Dispose call skip the holder.
            resource = null;
        }
        if (bitmap != null) {
            bitmap.Dispose();
        }
        Attributes.Dispose();
    }
    Bitmap bitmap;
    ResourceHolder resource;
    public bool IsPng = false;
    public System.Drawing.Imaging.ImageAttributes Attributes = new System.Drawing.Imaging.ImageAttributes();
}
}
