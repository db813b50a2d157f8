using System;
using System.Drawing;

namespace App
{
    public partial class BitmapPanel
    {
        private void StartCache(bool build)
        {
            // Without build the cached bitmap is dropped; with build it is made only when missing.
            if (!build && bitmap != null)
            {
                bitmap.Dispose();
                bitmap = null;
            }
            if (!build || bitmap != null)
                return;
            bitmap = new Bitmap(Math.Max(1, Width), Math.Max(1, Height));
            using (Graphics g = Graphics.FromImage(bitmap))
            using (Brush brush = new SolidBrush(ForeColor))
            {
                g.Clear(theme.BackgroundColor != Color.Transparent ? theme.BackgroundColor : BackColor);
                SkinElement background = theme.GetBackground();
                if (background != null)
                    background.Draw(g, ClientRectangle);
                g.DrawString(_text, Font, brush, 0, 0);
                if (ShowBorder)
                    g.DrawRectangle(Pens.Black, 0, 0, Width - 1, Height - 1);
            }
        }
    }
}
