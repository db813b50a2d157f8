/*
 * Sizes and paints a list item that holds a title and a wrapped description. Skinning, a new
 * layout mode, a description, a new parent, a resize and EndUpdate each call ScaleControl.
 * ScaleControl recomputes width and height, drops the cached bitmap and invalidates.
 * StartCache(true) then paints the skin background and both texts into a new bitmap.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace App
{
    public partial class ListItem
    {
        private void InitializeComponent()
        {
            this.Name = "ListItem";
            this.Size = new Size(240, 24);
        }

        /// <summary>
        /// The name of the style the item was skinned with; empty when it has none of its own.
        /// </summary>
        internal string StyleName
        {
            get { return elementName; }
        }

        public void SetDescription(string value)
        {
            description = value;
            ScaleControl();
        }

        public void Skin(ScriptContext skin, string name)
        {
            this.skin = skin;
            elementName = name;
            // An unknown name, or a style of another type, keeps the current theme and colours,
            // but elementName is still set, so StyleName is no longer empty.
            DefaultTheme style = skin.Lookup(name) as DefaultTheme;
            if (style != null)
            {
                theme = style;
                // A transparent skin colour keeps the control's own BackColor.
                if (theme.BackgroundColor != Color.Transparent)
                    BackColor = theme.BackgroundColor;
                ForeColor = theme.ForeColor;
                Font = new Font(theme.FontFamily, theme.FontSize, theme.NormalFontStyle);
            }
            ScaleControl();
        }

        public void SetLayout(LayoutMode value)
        {
            layout = value;
            ScaleControl();
        }

        public void BeginUpdate()
        {
            SuspendLayout();
        }

        public void EndUpdate()
        {
            // ResumeLayout(false) skips the pending layout pass. ScaleControl then sizes the item
            // once for all the changes made in between.
            ResumeLayout(false);
            ScaleControl();
        }

        protected override void OnParentChanged(EventArgs e)
        {
            // A new parent changes the width that Stretch takes.
            base.OnParentChanged(e);
            ScaleControl();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            ScaleControl();
        }

        private int TextWidth
        {
            // The width minus the left margin on both sides, and at least 1; e.g. Width 240 and
            // marginLeft 8 give 224.
            get { return Math.Max(1, Width - 2 * marginLeft); }
        }

        /// <summary>
        /// Stretch takes the full width of the parent; the height fits the title and the
        /// description wrapped to the width.
        /// </summary>
        private void ScaleControl()
        {
            if (layout == LayoutMode.Stretch && Parent != null)
                Width = Parent.ClientSize.Width - 2 * Left;
            using (Graphics g = CreateGraphics())
            {
                // Two top margins plus each text measured wrapped to TextWidth and rounded up;
                // e.g. marginTop 4, a title 15.2 high and a description 30.4 high give 8 + 16 + 31
                // = 55. The minimum of one font line keeps an item with no text a row high.
                int height = 2 * marginTop;
                if (_text != "")
                    height += (int)Math.Ceiling(g.MeasureString(_text, Font, TextWidth).Height);
                if (description != "")
                    height += (int)Math.Ceiling(g.MeasureString(description, Font, TextWidth).Height);
                Height = Math.Max(height, Font.Height + 2 * marginTop);
            }
            StartCache(false);
            Invalidate();
        }

        private void StartCache(bool build)
        {
            using (Graphics g = DrawHelper.StartCache(ref bitmap, build, this, BackColor == Color.Transparent && Parent != null ? Parent.BackColor : BackColor))
            using (Brush brush = new SolidBrush(ForeColor))
            {
                if (g == null)
                    return;
                SkinElement background = theme.GetBackground();
                if (background != null)
                    background.Draw(g, ClientRectangle);
                StringFormat format = new StringFormat();
                // Only Center centres the text; every other mode leaves it left-aligned.
                if (layout == LayoutMode.Center)
                    format.Alignment = StringAlignment.Center;
                RectangleF bounds = new RectangleF(marginLeft, marginTop, TextWidth, Height);
                if (_text != "")
                {
                    g.DrawString(_text, Font, brush, bounds, format);
                    // Moves the description down by the title's measured height, so it starts
                    // right under the title.
                    bounds.Y += g.MeasureString(_text, Font, TextWidth).Height;
                }
                g.DrawString(description, Font, brush, bounds, format);
            }
        }
    }
}
