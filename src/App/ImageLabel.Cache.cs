/*
 * Sizes the label to its text when auto layout is on and caches its look in a bitmap. The cached
 * look is the panels' background colour, or BackColor when that is transparent, the element image
 * stretched over it and the text at the top left.
 */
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
                // A null text is measured as empty.
                Size = TextRenderer.MeasureText(_text ?? "", Font);
            }
            // The cached bitmap has the old size, so it is dropped and a later build makes one of
            // the new size.
            StartCache(false);
            Invalidate();
        }

        private void StartCache(bool build)
        {
            using (Graphics g = DrawHelper.StartCache(ref bitmap, build, this, panels.BackgroundColor != Color.Transparent ? panels.BackgroundColor : BackColor))
            using (Brush brush = new SolidBrush(ForeColor))
            {
                if (g == null)
                    return;
                if (element != null)
                    element.Draw(g, ClientRectangle);
                g.DrawString(_text, Font, brush, 0, 0);
            }
        }
    }
}
