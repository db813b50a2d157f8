using System;
using System.Drawing;
using System.Windows.Forms;

namespace App
{
    public partial class ScrollPanel
    {
        private bool smoothScrolling = true;
        private string itemElementName = "";

        /// <summary>
        /// Styles the page from its scrollbar style; ListItems added without a style of their own
        /// take itemStyle.
        /// </summary>
        public void LoadSkin(ScriptContext skin, string pageStyle, string itemStyle)
        {
            this.skin = skin;
            itemElementName = itemStyle;
            ScrollBarSkin style = skin.Lookup(pageStyle) as ScrollBarSkin;
            if (style != null)
            {
                scrollBarSkin = style;
                if (style.BackgroundColor != Color.Transparent)
                    BackColor = style.BackgroundColor;
                ForeColor = style.ForeColor;
            }
        }

        public void SetSmoothScrolling(bool value)
        {
            smoothScrolling = value;
        }

        /// <summary>
        /// Puts the control below the others; a drag on it scrolls the page.
        /// </summary>
        public void Add(Control control)
        {
            ListItem item = control as ListItem;
            if (item != null && item.StyleName == "" && skin != null)
            {
                item.Skin(skin, itemElementName);
            }
            Controls.Add(control);
            DrawHelper.AttachMouseHandlers(this, mouseDownHandler, mouseUpHandler, mouseMoveHandler, null);
            AdjustLayout();
        }

        /// <summary>
        /// Stops any glide and lays the items out at once, inside the page's bounds.
        /// </summary>
        public void FixItems()
        {
            scrollTimer.Enabled = false;
            velocity = 0;
            scrollOffset = Math.Max(0, Math.Min(scrollOffset, MaxOffset));
            AdjustLayout();
        }

        // contentPanel is not shown: its height is the height of the content.
        private int MaxOffset
        {
            get { return Math.Max(0, contentPanel.Height - ClientSize.Height); }
        }

        private void AdjustLayout()
        {
            int y = marginTop - scrollOffset;
            foreach (Control control in Controls)
            {
                control.Location = new Point(marginLeft, y);
                control.Width = ClientSize.Width - 2 * marginLeft;
                y += control.Height + spacing;
            }
            contentPanel.Height = y + scrollOffset - spacing + marginTop;
            Invalidate();
        }

        // Without smooth scrolling the content never leaves the page's bounds.
        private void ScrollTo(int offset)
        {
            if (!smoothScrolling)
                offset = Math.Max(0, Math.Min(offset, MaxOffset));
            if (offset != scrollOffset)
            {
                scrollOffset = offset;
                AdjustLayout();
            }
        }

        private void DrawPanel(Graphics g)
        {
            if (contentPanel.Height <= ClientSize.Height)
                return;
            using (Bitmap bar = scrollBarSkin.RenderScrollBar(ClientSize.Height, contentPanel.Height, ClientSize.Height, scrollOffset))
            {
                g.DrawImage(bar, ClientSize.Width - bar.Width, 0);
            }
        }

        private void Content_MouseDown(object sender, MouseEventArgs e)
        {
            if (!Scrollable || e.Button != MouseButtons.Left)
                return;
            isDragging = true;
            isMoved = false;
            velocity = 0;
            mouseDown = CoordinateHelper.ConvertPointForParent(new Point(e.X, e.Y), sender as Control, this);
            mousePos = mouseDown;
        }

        private void Content_MouseMove(object sender, MouseEventArgs e)
        {
            if (!isDragging)
                return;
            Point point = CoordinateHelper.ConvertPointForParent(new Point(e.X, e.Y), sender as Control, this);
            // A move of a few pixels is still a tap.
            if (!isMoved && Math.Abs(point.Y - mouseDown.Y) <= spacing)
                return;
            isMoved = true;
            int step = point.Y - mousePos.Y;
            velocity = -step * 1000F / scrollTimer.Interval;
            mousePos = point;
            ScrollTo(scrollOffset - step);
        }

        private void Content_MouseUp(object sender, MouseEventArgs e)
        {
            if (!isDragging)
                return;
            isDragging = false;
            if (smoothScrolling && isMoved)
            {
                velocity = Math.Max(-maxVelocity, Math.Min(velocity, maxVelocity));
                scrollTimer.Enabled = true;
            }
        }

        /// <summary>
        /// Glides while the velocity lasts, then snaps a page that was pulled past its ends back
        /// by a fifth of the gap each tick.
        /// </summary>
        private void scrollTimer_Tick(object sender, EventArgs e)
        {
            int max = MaxOffset;
            if (Math.Abs(velocity) >= minVelocity && scrollOffset >= 0 && scrollOffset <= max)
            {
                ScrollTo(scrollOffset + (int)(velocity * scrollTimer.Interval / 1000F));
                velocity *= deceleration;
                return;
            }
            velocity = 0;
            if (scrollOffset < 0)
                ScrollTo(scrollOffset + Math.Max(1, (int)(snapBackFactor * -scrollOffset)));
            else if (scrollOffset > max)
                ScrollTo(scrollOffset - Math.Max(1, (int)(snapBackFactor * (scrollOffset - max))));
            else
                scrollTimer.Enabled = false;
        }
    }
}
