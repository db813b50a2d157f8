/*
 * Scrollable container whose content panel and 50 ms scrollTimer are created by
 * InitializeComponent in the designer part; it keeps drag, velocity, bounce and scroll-state
 * fields, relays its back color to the content panel, relayouts on resize and paints itself
 * through DrawPanel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace App
{
    public partial class ScrollPanel : UserControl, IDisposable
    {
        private MouseEventHandler mouseDownHandler;
        private MouseEventHandler mouseMoveHandler;
        private MouseEventHandler mouseUpHandler;
        private bool isDragging;
        private bool isMoved;
        private Point mouseDown = Point.Empty;
        private Point mousePos = Point.Empty;
        private object lockObject;
        private bool isScrolling;
        private int scrollOffset;
        private int marginLeft = 5;
        private int marginTop = 5;
        private int itemSpacing = 20;
        private double scaleFactor = 1d;
        private int spacing = 5;
        private bool isHorizontal;
        public bool Scrollable = true;
        private Bitmap offscreenBitmap;
        private bool autoLayout = true;
        private bool isLoaded;
        private Dictionary<Control, bool> controlVisibility = new Dictionary<Control, bool>();
        private bool isDirty;
        private BitmapPanel backgroundPanel;
        private Theme theme;
        private bool forceRepaint;
        private string caption = "";
        private string elementName;
        private ScriptContext skin;
        private int selectedIndex;
        private float snapBackFactor = 0.2f;
        private float velocity;
        private float minVelocity = 50f;
        private float maxVelocity = 500f;
        private float deceleration = 0.9f;
        private ScrollBarSkin scrollBarSkin = new ScrollBarSkin();
        private SwipeState swipeState;
        private ScrollState verticalState;
        private ScrollState horizontalState;
        private bool isAnimating;
        private bool isBouncing;

        public ScrollPanel()
        {
            InitializeComponent();
            // The three mouse handlers are created once here and kept in fields rather than built
            // at each use.
            mouseDownHandler = new MouseEventHandler(Content_MouseDown);
            mouseMoveHandler = new MouseEventHandler(Content_MouseMove);
            mouseUpHandler = new MouseEventHandler(Content_MouseUp);
            // Content starts with zero height, before any item is laid out.
            contentPanel.Height = 0;
        }

        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
                // Copies the resolved base value so the content panel matches the panel's own
                // background.
                contentPanel.BackColor = base.BackColor;
            }
        }

        protected override void OnResize(EventArgs e)
        {
            // base.OnResize runs first so Resize handlers and the new size are in place before
            // AdjustLayout.
            base.OnResize(e);
            AdjustLayout();
        }

        /// <summary>
        /// Empty so no background erase runs; OnPaint does all the drawing.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // While forceRepaint is set nothing is drawn here beyond base.OnPaint; a transparent
            // BackColor skips the Clear, so DrawPanel draws over what is already there.
            if (!forceRepaint)
            {
                if (this.BackColor != Color.Transparent)
                {
                    e.Graphics.Clear(BackColor);
                }
                DrawPanel(e.Graphics);
            }
        }
    }
}
