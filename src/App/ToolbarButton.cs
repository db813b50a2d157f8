/*
 * Draws a toolbar button either from skin images picked by its state or, when the style has none,
 * as its name in text. ApplyStyle stores the style and sets the colours, font and width.
 * SetEnabled and the base class's pressed flag only drive repaints, and OnPaint chooses what to
 * draw from them.
 */
using System.Drawing;
using System.Windows.Forms;

namespace App
{
    /// <summary>
    /// A toolbar button styled by the toolbar's toolitem_NAME; without an image it shows its name.
    /// </summary>
    public class ToolbarButton : SelectableItem
    {
        public string ItemName;
        private ItemStyle style;

        /// <summary>
        /// Starts square, as wide as the toolbar is high, until ApplyStyle sets the real width.
        /// </summary>
        public ToolbarButton(string name, int index, int height)
        {
            ItemName = name;
            this.index = index;
            Height = height;
            Width = height;
        }

        /// <summary>
        /// Applies the style; the button takes the width of its image.
        /// </summary>
        public void ApplyStyle(ItemStyle style)
        {
            this.style = style;
            BackColor = style.BackgroundColor;
            ForeColor = style.ForeColor;
            Font = new Font(style.FontFamily, style.FontSize, style.NormalFontStyle);
            if (style.GetOriginal() != null)
            {
                Width = style.GetOriginal().GetWidth();
            }
            else
            {
                // Without an image the width fits the name plus 16 pixels of padding, so a name
                // measuring 40 pixels gives a 56-pixel button.
                Width = TextRenderer.MeasureText(ItemName, Font).Width + 16;
            }
            Invalidate();
        }

        public void SetEnabled(bool value)
        {
            // Repaints only on a real change.
            if (enabled != value)
            {
                enabled = value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            SkinElement image = null;
            if (style != null)
            {
                if (!enabled)
                    image = style.GetDisabled();
                else if (pressed)
                    image = style.GetSelected();
                // A missing disabled or selected image falls back to the normal one.
                if (image == null)
                    image = style.GetOriginal();
            }
            if (image != null)
            {
                image.Draw(e.Graphics, ClientRectangle);
                return;
            }
            // Text drawn without images halves each colour channel when disabled, so 200,100,50
            // becomes 100,50,25.
            Color color = enabled ? ForeColor : StyleParser.Dim(ForeColor);
            if (pressed && enabled)
            {
                // A pressed text button inverts: the face is filled with the text colour and the
                // name is drawn in the back colour.
                e.Graphics.Clear(ForeColor);
                color = BackColor;
            }
            using (Brush brush = new SolidBrush(color))
            {
                DrawHelper.DrawCenteredText(e.Graphics, ClientRectangle, Font, brush, ItemName);
            }
        }
    }
}
