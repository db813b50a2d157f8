/*
 * Touch grid of image tiles keyed by unique name. AddTile sizes each tile from its theme
 * appearance, and ScaleControl places the tiles in three equal columns under an optional caption.
 * Every state change discards the offscreen bitmap through PaintOffscreen(), and OnPaint or
 * GetBuffer rebuilds it on demand with PaintOffscreen(true), which OnPaint stretches into the
 * client area through the theme's image filter. A left press selects the enabled tile under the
 * pointer, and releasing over that same tile raises valueChanged with its key. BeginLayout and
 * EndLayout bracket batches of changes, holding back layout and repaint in between.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;


namespace App
{
    /// <summary>
    /// Touch panel
    /// </summary>
    public class TileGrid : UserControl
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Tiles keyed by their unique name; ScaleControl and PaintOffscreen walk them in the
        /// dictionary's enumeration order.
        /// </summary>
        private Dictionary<string, ChoiceItem> items = new Dictionary<string, ChoiceItem>();
        /// <summary>
        /// Press position in grid coordinates; mousePos is set to the same point on press.
        /// </summary>
        private Point mouseDown = Point.Empty;
        private Point mousePos = Point.Empty;
        /// <summary>
        /// Source of tile appearances, caption colors, font, background and image filter; replaced
        /// by SetSkin.
        /// </summary>
        private ButtonCollection theme = new ButtonCollection();
        private bool layoutSuspended;
        /// <summary>
        /// When true and the theme has a background, ScaleControl resizes the control to the
        /// background image.
        /// </summary>
        private bool scale = true;
        /// <summary>
        /// Cached render of the whole control; null means stale, and PaintOffscreen(true) rebuilds
        /// it on the next paint.
        /// </summary>
        private Bitmap backgroundOffscreenBitmap;
        private bool isShown = true;
        protected bool isEnabled = true;
        private int marginLeft = 8;
        private int marginTop = 8;
        private SizeF captionSize;
        private string captionText = "";
        /// <summary>
        /// Multicast delegate raised with a tile's key when a tap completes over that tile.
        /// </summary>
        private ValueChangedHandler valueChanged;
        /// <summary>
        /// Caption text in TileGrid
        /// </summary>
        public override string Text
        {
            get
            {
                return captionText;
            }
            set
            {
                // Recomputes caption metrics only when the text really changes; a null text is
                // stored like an empty one.
                if (string.Compare(captionText, value) != 0)
                {
                    captionText = value;

                    // The caption is measured against captionRect's current width, before
                    // ScaleControl rebuilds the rectangle; the measured height also sets the
                    // caption band in ScaleControl.
                    Graphics graph = this.CreateGraphics();
                    captionSize = NativeText.MeasureString(graph, captionText, this.Font, captionRect);
                    captionRect.Height = Convert.ToInt32(captionSize.Height);
                    graph.Dispose();
                    ScaleControl();
                    this.Invalidate();
                }
            }
        }        
        private string elementNameFromSkin = "";
        private ScriptContext skin;
        private int columns = 3;
        /// <summary>
        /// Placeholder until the first ScaleControl, which InitializeComponent's EndLayout
        /// triggers, sets its width to the client width minus marginLeft.
        /// </summary>
        private Rectangle captionRect = new Rectangle(8, 8, 1, 1);

        /// <summary>
        /// Constructor of TileGrid
        /// </summary>
        public TileGrid()
        {
            // InitializeComponent hooks the mouse and resize handlers, and its EndLayout performs
            // the first layout with the default theme and no tiles.
            InitializeComponent();
            Initialize();
        }       
        /// <summary>
        /// Graphics theme
        /// </summary>
        /// <returns>Returns current theme</returns>
        public ButtonCollection GetSkin()
        {
            return theme;
        }
        /// <summary>
        /// Graphics theme
        /// </summary>
        /// <param name="theme">Theme</param>
        public void SetSkin(ButtonCollection theme)
        {
            this.theme = theme;
            // Reapplies colors and font from the new theme and relayouts; tiles added earlier keep
            // the appearances they took from the old theme.
            OnThemeUpdated();
        }        
        /// <summary>
        /// Adds a handler raised after selecting item
        /// </summary>
        /// <param name="handler">Handler</param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void AddValueChangedHandler(ValueChangedHandler handler)
        {
            // Synchronized locks on the instance, so adds and removes from different threads do
            // not lose each other's handlers.
            valueChanged += handler;
        }
        /// <summary>
        /// Removes a handler raised after selecting item
        /// </summary>
        /// <param name="handler">Handler</param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void RemoveValueChangedHandler(ValueChangedHandler handler)
        {
            valueChanged -= handler;
        }
        /// <summary>
        /// Removes all items
        /// </summary>
        public void ClearTiles()
        {
            // Clearing lets a fresh set of keys be added without duplicate-key errors; the
            // relayout also discards the offscreen image.
            items.Clear();
            ScaleControl();
            Invalidate();
        }
        /// <summary>
        /// Returns if TileGrid is clickable
        /// </summary>
        /// <returns></returns>
        public bool IsEnabled()
        {
            return isEnabled;
        }
        /// <summary>
        /// Set flag if TileGrid is clickable
        /// </summary>
        /// <param name="isEnabled">Clickable flag</param>
        public void SetEnabled(bool isEnabled)
        {
            if (this.isEnabled != isEnabled)
            {            
                this.isEnabled = isEnabled;
                // While layout is suspended the repaint is left to EndLayout, whose ScaleControl
                // repaints.
                if (!layoutSuspended)
                {
                    PaintOffscreen();
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Returns if TileGrid is shown
        /// </summary>
        /// <returns></returns>
        public bool IsShown()
        {
            return isShown;
        }
        /// <summary>
        /// Set flag if TileGrid is shown
        /// </summary>
        /// <param name="shown">Boolean flag</param>
        public void SetShown(bool shown)
        {            
            // When the grid is not shown, mouse input and painting are ignored.
            if (this.isShown != shown)
            {
                this.isShown = shown;
                // Visible follows the flag, and PaintOffscreen below discards the cached image.
                this.Visible = shown;
                if (!layoutSuspended)
                {
                    PaintOffscreen();
                    Invalidate();
                }
            }            
        }
        /// <summary>
        /// Get offscreen image of TileGrid
        /// </summary>
        /// <returns>Return current offscreen</returns>
        public Bitmap GetBuffer()
        {
            // Builds the image only if none is cached. The returned Bitmap is the grid's own
            // cache: the next PaintOffscreen() disposes it, so it stays valid only until the grid
            // next changes.
            PaintOffscreen(true);
            return backgroundOffscreenBitmap;
        }
        /// <summary>
        /// Returns if scaling mode if ON
        /// </summary>
        /// <returns></returns>
        public bool IsAutoLayout()
        {
            return scale;
        }
        /// <summary>
        /// Set flag is use auto scaling mode
        /// </summary>
        /// <param name="isAutoScale"></param>
        public void SetAutoLayout(bool isAutoScale)
        {
            if (scale != isAutoScale)
            {
                scale = isAutoScale;
                // Relayouts only on an actual change, and so may resize the control to the
                // background image when turned on.
                ScaleControl();
            }
        }
        /// <summary>
        /// Suspends the layout of the tile grid
        /// </summary>
        public void BeginLayout()
        {
            // Sets layoutSuspended so ScaleControl and the enabled/shown setters skip relayout and
            // repaint until EndLayout.
            layoutSuspended = true;
            this.SuspendLayout();
        }
        /// <summary>
        /// Resume the layout of the tile grid and optionally forces an immediate layout 
        /// of any pending layout requests
        /// </summary>
        /// <param name="invalidate">Boolean flag</param>
        public void EndLayout(bool invalidate)
        {
            layoutSuspended = false;
            // The flag goes to ResumeLayout as performLayout, so true runs pending WinForms layout
            // at once; tile layout follows through ScaleControl either way.
            this.ResumeLayout(invalidate);
            // Relayout runs after layoutSuspended is cleared; otherwise ScaleControl would return at
            // once.
            ScaleControl();
        }
        /// <summary>
        /// Resumes and recalculates the layout of the tile grid
        /// </summary>
        public void FinishLayout()
        {
            EndLayout(false);
        }
        /// <summary>
        /// Set selected skin
        /// </summary>
        /// <param name="skin">Skin class</param>
        /// <param name="elementName">Name of element in skin</param>
        public void BindSetting(ScriptContext skin, string elementName)
        {            
            // Reload only when the skin object or the element name differs; both are stored first
            // so ReloadSetting reads the new values. Example: binding the same skin and name twice
            // reloads once.
            bool reload = ((skin != this.skin || elementName != elementNameFromSkin));
            elementNameFromSkin = elementName;
            this.skin = skin;
            if (reload)  ReloadSetting();
        }
        /// <summary>
        /// Reloads selected skin
        /// </summary>
        public void ReloadSetting()
        {
            // Does nothing until both a skin and a non-empty element name are bound. The cast
            // throws InvalidCastException when the looked-up element is of another type.
            if (elementNameFromSkin != "" && skin != null)
            {
                SetSkin((ButtonCollection)skin.Lookup(elementNameFromSkin));
            }
        }

        /// <summary>
        /// Add item
        /// </summary>
        /// <param name="uniqueKey">Unique name</param>
        /// <param name="title">Displayed text</param>
        /// <param name="index">Value passed to the item</param>
        public void AddTile(string uniqueKey, string title, int index)
        {
            ChoiceItem item = new ChoiceItem(uniqueKey, title, index);
            AddTile(item);
        }
        /// <summary>
        /// Add item
        /// </summary>
        /// <param name="item">ChoiceItem</param>
        public void AddTile(ChoiceItem item)
        {
            // The handler repaints the grid whenever the item reports a change.
            item.Changed += new EventHandler(ItemSelect);
            // Appearance is looked up by the item's name in the current theme; a tile without an
            // appearance keeps its own bounds and is not drawn.
            theme.Buttons.TryGetValue(item.name, out item.appearance);
            if (item.appearance != null)
            {
                // Example: an original image of 64 by 48 gives bounds of 64 by 48; the position is
                // set later by ScaleControl.
                item.bounds.Width = item.appearance.GetOriginal().GetWidth();
                item.bounds.Height = item.appearance.GetOriginal().GetHeight();
            }
            // A key already present makes Dictionary.Add throw ArgumentException, after the
            // Changed handler has been attached.
            items.Add(item.name, item);
            ScaleControl();
        }

        /// <summary>
        /// Runs between BeginLayout and EndLayout so the handler wiring triggers no layout until
        /// EndLayout's single ScaleControl.
        /// </summary>
        private void InitializeComponent()
        {
            BeginLayout();
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Name = "TouchPanel";
            this.MouseDown += Element_MouseDown;
            this.Resize += Element_Resize;
            this.MouseUp += Element_MouseUp;
            EndLayout(false);
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// Lays out the tiles as a grid of equal-sized cells with equal gaps; every cell takes the
        /// size of the first item, which AddTile took from its original image.
        /// </summary>
        private void ScaleControl()
        {
            if (layoutSuspended) return;
            int height = 0;

            // Changing Height or Width raises Resize, whose handler re-enters ScaleControl with
            // the new size before this call continues.
            if (scale && theme.GetBackground() != null)
            {
                this.Height = theme.GetBackground().GetHeight();
                this.Width = theme.GetBackground().GetWidth();
            }

            captionRect = new Rectangle(marginLeft, marginTop, (this.ClientRectangle.Width - marginLeft), Convert.ToInt32(captionSize.Height));

            if (!String.IsNullOrEmpty(captionText))
            {
                // Tiles start below the caption band: e.g. a caption height of 14 gives height 8 +
                // 14 = 22 before the first gap.
                height += marginTop + Convert.ToInt32(captionSize.Height);
            }
            if (items.Count > 0)
            {
                int itemWidth = (items.Values.ElementAt(0)).bounds.Width;
                int itemHeight = (items.Values.ElementAt(0)).bounds.Height;
                int maximumWidth = itemWidth * columns;
                Size size = this.ClientSize;
                // Worked example for 5 tiles of 60 by 50 in a 240 by 200 client area with no
                // caption: maximumWidth 180, gapLeft (240 - 180) / 4 = 15, rows 2, maximumHeight
                // 100, gapTop (200 - 0 - 100) / 3 = 33.
                int gapLeft = (size.Width - maximumWidth) / (columns + 1);
                int rows = Convert.ToInt32(Math.Ceiling((Convert.ToDouble(items.Count) / Convert.ToDouble(columns))));
                int maximumHeight = itemHeight * rows;
                int gapTop = (this.ClientSize.Height - height - maximumHeight) / (rows + 1);
                // x counts the 1-based column of the next tile.
                int x = 1;

                int left = gapLeft;
                height += gapTop;
                foreach (ChoiceItem item in items.Values)
                {
                    // Wrapping to a new row: in the example the fourth tile moves to height 33 +
                    // 33 + 50 = 116 and left 15.
                    if (x > columns)
                    {
                        height += gapTop + itemHeight;
                        left = gapLeft;
                        x = 1;
                    }
                    item.bounds.Location = new Point(left, height);
                    // In the example the first row lands at x = 15, 90 and 165.
                    left += gapLeft + itemWidth;
                    x++;
                }
            }
            // Discards the cached image so the next paint rebuilds it with the new positions.
            PaintOffscreen();
            Invalidate();

        }

        private void OnThemeUpdated()
        {
            // Colors and font come from the theme before layout, so the offscreen image that
            // ScaleControl discards is rebuilt with them.
            this.BackColor = theme.BackgroundColor;
            this.ForeColor = theme.ForeColor;
            this.Font = new Font(theme.FontFamily, theme.FontSize, theme.NormalFontStyle);
            ScaleControl();
        }

        /// <summary>
        /// Returns the first tile whose bounds contain the point; if that tile is disabled, null is
        /// returned even when a later tile also contains the point.
        /// </summary>
        private ChoiceItem FindItemByPoint(Point point)
        {
            foreach (ChoiceItem item in items.Values)
            {
                if (item.bounds.Contains(point))
                {
                    if (item.Enabled)
                        return item; 
                    else
                        return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Used as invalidation: it only disposes the cached image.
        /// </summary>
        private void PaintOffscreen()
        {
            PaintOffscreen(false);
        }

        private void PaintOffscreen(bool buffered)
        {
            // Without buffering the cache is just disposed and left null; nothing is drawn here.
            if (!buffered)
            {
                if (backgroundOffscreenBitmap != null)
                {
                    backgroundOffscreenBitmap.Dispose();
                    backgroundOffscreenBitmap = null;
                }
                return;
            }
            else
            {
                // With buffering an existing image is reused, so repeated paints between changes
                // cost one DrawImage.
                if (buffered && backgroundOffscreenBitmap != null) return;
            }
                     

            // Sized to the whole control, not the client area; OnPaint stretches it into
            // ClientRectangle. Format32bppRgb has no alpha channel, and a transparent BackColor
            // skips the Clear.
            backgroundOffscreenBitmap = new Bitmap(this.Width, this.Height, System.Drawing.Imaging.PixelFormat.Format32bppRgb);
            Graphics gr = Graphics.FromImage(backgroundOffscreenBitmap);

            if (BackColor != Color.Transparent)
                gr.Clear(BackColor);

            // The background is drawn at its own size from the top-left corner, not stretched to
            // the control.
            if (theme.GetBackground() != null) theme.GetBackground().Draw(gr, new Rectangle(0, 0, theme.GetBackground().GetWidth(), theme.GetBackground().GetHeight()));
            
            if (!String.IsNullOrEmpty(captionText))
            {
                StringFormat drawFormat = new StringFormat();
                drawFormat.Alignment = StringAlignment.Center;
                // The caption is centered in captionRect: focused uses FocusedFontStyle, unfocused
                // the control font, and a disabled grid the dimmed ForeColor.
                if (IsEnabled())
                {
                    if (this.Focused)
                    {
                        using (Font boldFont = new Font(this.Font.Name, this.Font.Size, theme.FocusedFontStyle))
                        using (SolidBrush brush = new SolidBrush(this.ForeColor))
                            gr.DrawString(captionText, boldFont, brush, captionRect, drawFormat);
                    }
                    else
                    {
                        using (SolidBrush brush = new SolidBrush(this.ForeColor))
                            gr.DrawString(captionText, this.Font, brush, captionRect, drawFormat);
                    }
                }
                else
                {
                    using (SolidBrush brush = new SolidBrush(StyleParser.Dim(this.ForeColor)))
                        gr.DrawString(captionText, this.Font, brush, captionRect, drawFormat);
                }
                drawFormat.Dispose();

            }
            foreach (ChoiceItem item in items.Values)
            {
                if (item.appearance == null) continue;
                bool enabled = IsEnabled() && item.Enabled;
                
                SkinElement backgroundBitmap = null;

                // Image choice, e.g.: a disabled tile with no disabled image falls through to
                // selected or original; an enabled selected tile with no selected image falls back
                // to original.
                if (!enabled)
                    backgroundBitmap = item.appearance.GetDisabled();

                if (backgroundBitmap == null)
                {
                    if (item.selected) 
                        backgroundBitmap = item.appearance.GetSelected();
                    else 
                        backgroundBitmap = item.appearance.GetOriginal();
                }
                
                if (backgroundBitmap == null)
                {
                    backgroundBitmap = item.appearance.GetOriginal();
                }

                // Each image is drawn into the tile's bounds.
                if (backgroundBitmap != null)
                    backgroundBitmap.Draw(gr, item.bounds);
            }
            gr.Dispose();
        }

        /// <summary>
        /// Handler for an item's Changed event; discards the cache so the item's new state shows.
        /// </summary>
        private void ItemSelect(object sender, EventArgs e)
        {
            PaintOffscreen();
            Invalidate();
        }

        void Element_Resize(object sender, EventArgs e)
        {
            ScaleControl();
        }
        
        void Element_MouseDown(object sender, MouseEventArgs e)
        {
            // Presses are ignored while the grid is disabled or hidden.
            if (!isEnabled || !isShown) return;
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // The point is converted from the sender's coordinates into the grid's before hit
                // testing.
                mouseDown = CoordinateHelper.ConvertPointForParent(new Point(e.X, e.Y), sender as Control, this);
                mousePos = mouseDown;
                ChoiceItem item = FindItemByPoint(mouseDown);
                if (item != null)
                {
                    // Selection is exclusive: every tile is cleared before the pressed one is
                    // marked, and only a hit changes anything.
                    foreach (ChoiceItem i in items.Values)
                    {
                        i.selected = false;
                    }
                    item.selected = true;
                    PaintOffscreen();
                    Invalidate();
                }
            }
        }

        void Element_MouseUp(object sender, MouseEventArgs e)
        {
            if (!isEnabled || !isShown) return;
            // Unlike a press, a release accepts any mouse button.
            Point point = CoordinateHelper.ConvertPointForParent(new Point(e.X, e.Y), sender as Control, this);
            ChoiceItem item = FindItemByPoint(point);                        
            if (item != null)
            {
                // The event fires only when released over the tile the press selected; e.g. press
                // on A, slide to B, release: B is not selected, so no event.
                if (item.selected)
                {
                    OnSelectionEvent(item.name);
                }                
            }
            // Every release clears the selection, hit or not, so the highlight lasts only while
            // pressed.
            foreach (ChoiceItem i in items.Values)
            {
                i.selected = false;
            }
            PaintOffscreen();
            Invalidate();
        }
        /// <summary>
        /// Dispose components
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (!isShown) return;
            // Rebuilds the cached image only if a change discarded it.
            PaintOffscreen(true);
            try
            {
                // Stretched from the bitmap's full size into the client rectangle through the
                // theme's ImageFilter; any drawing exception is swallowed.
                e.Graphics.DrawImage(this.backgroundOffscreenBitmap, this.ClientRectangle,
                        0, 0, this.backgroundOffscreenBitmap.Width, this.backgroundOffscreenBitmap.Height,
                        GraphicsUnit.Pixel, theme.ImageFilter);
            }
            catch
            {
            }
        }

        private void OnSelectionEvent(string uniqueKey)
        {
            // Invoked with this grid as sender and the tile's unique key.
            if (valueChanged != null)
            {
                valueChanged(this, uniqueKey);
            }
        }
    }
}
