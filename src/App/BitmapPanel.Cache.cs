/*
 * Paints the panel into a cached bitmap: the skin background stretched over the client area, the
 * text at the top left and, with ShowBorder, a black border. The fill is the theme's background
 * colour, or BackColor when that is transparent.
 */
using System.Drawing;

namespace App
{
    public partial class BitmapPanel
    {
        private void StartCache(bool build)
        {
            using (Graphics g = DrawHelper.StartCache(ref bitmap, build, this, theme.BackgroundColor != Color.Transparent ? theme.BackgroundColor : BackColor))
            using (Brush brush = new SolidBrush(ForeColor))
            {
                // Null means the bitmap was just dropped (build false) or one is already cached,
                // so nothing is redrawn.
                if (g == null)
                    return;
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
