using System;
using System.Drawing;
using System.Windows.Forms;

namespace App
{
    public partial class ImageLabel
    {
        private void InitializeComponent()
        {
            this.Name = "ImageLabel";
            this.Size = new Size(100, 20);
        }

        /// <summary>
        /// With auto layout the label takes the size of its text.
        /// </summary>
        private void ScaleControl()
        {
            if (autoLayout)
            {
                Size = TextRenderer.MeasureText(_text ?? "", Font);
            }
            StartCache(false);
            Invalidate();
        }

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
                g.Clear(panels.BackgroundColor != Color.Transparent ? panels.BackgroundColor : BackColor);
                if (element != null)
                    element.Draw(g, ClientRectangle);
                g.DrawString(_text, Font, brush, 0, 0);
            }
        }
    }
}
