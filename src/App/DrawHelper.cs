using System;
using System.Drawing;
using System.Windows.Forms;

namespace App
{
    internal static class DrawHelper
    {
        /// <summary>
        /// Attaches the three mouse handlers to the control and all its children, once each.
        /// </summary>
        public static void AttachMouseHandlers(Control control, MouseEventHandler down, MouseEventHandler up, MouseEventHandler move, object unused)
        {
            control.MouseDown -= down;
            control.MouseUp -= up;
            control.MouseMove -= move;
            control.MouseDown += down;
            control.MouseUp += up;
            control.MouseMove += move;
            foreach (Control child in control.Controls)
            {
                AttachMouseHandlers(child, down, up, move, unused);
            }
        }

        /// <summary>
        /// Detaches the three mouse handlers from the control and all its children.
        /// </summary>
        public static void DetachMouseHandlers(Control control, MouseEventHandler down, MouseEventHandler up, MouseEventHandler move)
        {
            control.MouseDown -= down;
            control.MouseUp -= up;
            control.MouseMove -= move;
            foreach (Control child in control.Controls)
            {
                DetachMouseHandlers(child, down, up, move);
            }
        }

        /// <summary>
        /// Draws the text centred in the rectangle.
        /// </summary>
        public static void DrawCenteredText(Graphics g, Rectangle bounds, Font font, Brush brush, string text)
        {
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;
            g.DrawString(text, font, brush, bounds, format);
        }

        /// <summary>
        /// Without build the cached bitmap is dropped; with build a bitmap of the control's size is
        /// made when none is cached. Returns the graphics to draw the new bitmap with, cleared to
        /// the colour, or null when there is nothing to draw.
        /// </summary>
        public static Graphics StartCache(ref Bitmap bitmap, bool build, Control control, Color color)
        {
            if (!build && bitmap != null)
            {
                bitmap.Dispose();
                bitmap = null;
            }
            if (!build || bitmap != null)
                return null;
            bitmap = new Bitmap(Math.Max(1, control.Width), Math.Max(1, control.Height));
            Graphics g = Graphics.FromImage(bitmap);
            g.Clear(color);
            return g;
        }
    }
}
