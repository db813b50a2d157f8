/*
 * A touch control that shows the caption of one selected item at a time, centred between left and
 * right arrows, with an optional title caption band on top. Items live in a dictionary keyed by
 * consecutive indices. The selection moves by arrow taps, horizontal swipes, the Left and Right
 * keys or SelectedIndex, and each change raises Activated; a tap anywhere else raises
 * IndexChanged. All drawing goes into one cached offscreen bitmap: state changes drop it through
 * InvalidateBitmap and call Invalidate, and the next paint or snapshot rebuilds it. The assigned
 * TabStyle supplies colours, fonts and arrow images; ApplyStyle sizes the arrows, UpdateLayout
 * places them, and BeginUpdate/EndUpdate defer layout, repaint and Activated.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace App
{
  public class TouchTabBar : UserControl, IDisplayItem
  {
    /// <summary>
    /// Set by BeginUpdate. While true, UpdateLayout does nothing, and selection or state changes
    /// skip the repaint and Activated.
    /// </summary>
    private bool layoutSuspended;
    /// <summary>
    /// Recomputed by UpdateArrows: no left arrow at index 0, no right arrow at the last item.
    /// </summary>
    private bool canMoveLeft;
    private bool canMoveRight;
    /// <summary>
    /// Cached drawing of the whole control; null means the next paint or snapshot must draw it
    /// again.
    /// </summary>
    private Bitmap offscreenBitmap;
    /// <summary>
    /// Pixel size of _caption in captionFont, refreshed by ApplyStyle and the Text setter; its
    /// height sets the caption band.
    /// </summary>
    private SizeF captionSize;
    /// <summary>
    /// -1 while the left arrow is held, 1 for the right, 0 otherwise; it picks the highlight brush
    /// or the inverse image.
    /// </summary>
    protected int PressedDirection;
    /// <summary>
    /// Created lazily by GetForeBrush and GetHighlightBrush, released by DisposeBrushes.
    /// </summary>
    protected Brush ForeBrush;
    protected Brush HighlightBrush;
    private LayoutMode alignment;
    /// <summary>
    /// Title caption font, built from the style in ApplyStyle; this.Font draws the item captions
    /// and text arrows.
    /// </summary>
    private Font captionFont;
    /// <summary>
    /// Drawn over everything else when overlayVisible is set; see SetOverlay and SetOverlayVisible.
    /// </summary>
    private SkinElement overlay;
    private bool overlayVisible;
    private ScriptContext styleContext;
    private IContainer components;

    /// <summary>
    /// Keys always run 0 to Count-1: AddItem uses Count as the next key and ClearItems empties the
    /// whole map, so index loops over items are valid.
    /// </summary>
    private Dictionary<int, TabItem> items = new Dictionary<int, TabItem>();
    /// <summary>
    /// -1 means no selection, which only happens while items is empty; AddItem selects 0 on seeing
    /// it.
    /// </summary>
    private int _selectedIndex = -1;
    private Color highlightColor = Color.Yellow;
    private TabStyle style = new TabStyle();
    /// <summary>
    /// Hit and draw rectangles of the arrows: ApplyStyle or UpdateLayout sets the size,
    /// UpdateLayout the position.
    /// </summary>
    private Rectangle leftButton = default(Rectangle);
    private Rectangle rightButton = default(Rectangle);
    private bool autoSize = true;
    /// <summary>
    /// Caption padding in pixels: the caption band is captionSize.Height plus twice captionMarginY.
    /// </summary>
    private int captionMarginX = 8;
    private int captionMarginY = 2;
    private string _caption = "";
    private bool shown = true;
    protected bool Active = true;
    /// <summary>
    /// When false, the offscreen bitmap is dropped after each paint or handed over by TakeSnapshot.
    /// </summary>
    private bool retainBitmap = true;
    private string styleClassName = "";

    public event ActivatedHandler Activated;
    public event IndexChangedHandler IndexChanged;

    /// <summary>
    /// Left empty so the base class does not fill the background; OnPaint covers the whole control
    /// with the full-size offscreen bitmap.
    /// </summary>
    protected override void OnPaintBackground(PaintEventArgs e)
    {
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      if (!shown)
        return;

      // Draws only if the bitmap was dropped since the last paint.
      RenderBitmap(true);
      try
      {
        e.Graphics.DrawImage(offscreenBitmap, 0, 0);
      }
      catch
      {
      }

      // Without retention the next paint redraws everything.
      if (!retainBitmap)
      {
        offscreenBitmap.Dispose();
        offscreenBitmap = null;
      }

      base.OnPaint(e);
    } // OnPaint

    /// <summary>
    /// UpdateLayout drops the bitmap, which is then rebuilt at the new Width and Height.
    /// </summary>
    private void base_Resize(object sender, EventArgs e)
    {
      UpdateLayout();
    }

    /// <summary>
    /// Focus changes need a redraw because the caption font style depends on Focused.
    /// </summary>
    private void base_GotFocus(object sender, EventArgs e)
    {
      InvalidateBitmap();
      Invalidate();
    }

    private void base_LostFocus(object sender, EventArgs e)
    {
      InvalidateBitmap();
      Invalidate();
    }

    #region Layout & Rendering

    /// <summary>
    /// Skipped while updates are suspended; EndUpdate runs it once afterwards.
    /// </summary>
    private void UpdateLayout()
    {
      if (layoutSuspended)
        return;

      int captionHeight = 0;
      // With AutoSize the height follows the style's background image; the width is left alone.
      if (autoSize && style.GetBackground() != null)
        this.Height = style.GetBackground().GetHeight();

      if (!string.IsNullOrEmpty(_caption))
        captionHeight = captionMarginY * 2 + Convert.ToInt32(captionSize.Height);

      // Without an arrow image, whose size ApplyStyle set, the arrow becomes a square three
      // quarters of the height left under the caption. Example: height 41 with no caption gives
      // 41 - 10 = 31.
      if (style.GetLeftImage() == null)
      {
        leftButton.Height = ClientSize.Height - ClientSize.Height / 4 - captionHeight;
        leftButton.Width = leftButton.Height;
      }

      if (style.GetRightImage() == null)
      {
        rightButton.Height = ClientSize.Height - ClientSize.Height / 4 - captionHeight;
        rightButton.Width = rightButton.Height;
      }

      // top is the height of the caption band, and the arrows are centred in the space below it.
      // Example: height 41, no caption and a 31-pixel arrow give y (41 - 31) / 2 = 5.
      int top = 0;
      if (!string.IsNullOrEmpty(_caption))
        top = captionMarginY * 2 + Convert.ToInt32(captionSize.Height);

      leftButton.Location = new Point(0, top + (ClientSize.Height - captionHeight - leftButton.Height) / 2);
      // The right arrow sits flush with the right edge: width 222 with a 31-pixel arrow gives x
      // 191.
      rightButton.Location = new Point(ClientSize.Width - rightButton.Width,
        top + (ClientSize.Height - captionHeight - rightButton.Height) / 2);

      InvalidateBitmap();
      Invalidate();
    }

    /// <summary>
    /// Copies the style's colours and fonts onto the control and measures the caption again. It
    /// then sets each arrow to its image's size before UpdateLayout places the arrows.
    /// </summary>
    private void ApplyStyle()
    {
      this.BackColor = style.BackgroundColor;
      this.ForeColor = style.ForeColor;
      this.Font = new Font(style.FontFamily, style.FontSize, style.NormalFontStyle);
      captionFont = new Font(style.CaptionFontName, style.CaptionFontSize, style.CaptionFontStyle);
      Graphics g = this.CreateGraphics();
      captionSize = g.MeasureString(_caption, captionFont);
      g.Dispose();
      // Clearing the cached brushes forces GetForeBrush and GetHighlightBrush to rebuild them with
      // the new colours.
      DisposeBrushes();

      // An image fixes the arrow size; without one, UpdateLayout makes a square from the height
      // instead.
      if (style.GetLeftImage() != null)
      {
        leftButton.Width = style.GetLeftImage().GetWidth();
        leftButton.Height = style.GetLeftImage().GetHeight();
      }

      if (style.GetRightImage() != null)
      {
        rightButton.Width = style.GetRightImage().GetWidth();
        rightButton.Height = style.GetRightImage().GetHeight();
      }

      UpdateLayout();
    }

    /// <summary>
    /// Only drops the cached bitmap; callers pair it with Invalidate to get a repaint.
    /// </summary>
    private void InvalidateBitmap()
    {
      RenderBitmap(false);
    }

    /// <summary>
    /// With create false the cache is released; with create true a new bitmap is drawn only when
    /// none is cached.
    /// </summary>
    private void RenderBitmap(bool create)
    {
      if (!create)
      {
        if (offscreenBitmap != null)
        {
          offscreenBitmap.Dispose();
          offscreenBitmap = null;
        }
        return;
      }

      if (offscreenBitmap != null)
        return;

      // Full Width and Height in an opaque 32-bit format, so OnPaint covers the control
      // completely.
      offscreenBitmap = new Bitmap(this.Width, this.Height, PixelFormat.Format32bppRgb);
      Graphics g = Graphics.FromImage(offscreenBitmap);
      if (this.BackColor != Color.Transparent)
        g.Clear(this.BackColor);

      // The background image is drawn at its own size from the top-left, not stretched.
      if (style.GetBackground() != null)
        style.GetBackground().Draw(g, new Rectangle(0, 0, style.GetBackground().GetWidth(), style.GetBackground().GetHeight()));

      int captionHeight = 0;
      if (!string.IsNullOrEmpty(_caption))
      {
        int x = 0;
        int y = 0;
        captionHeight = captionMarginY * 2 + Convert.ToInt32(captionSize.Height);
        // Top and Bottom variants place the caption alike, at the top; only x differs. Example:
        // width 222 and a caption 60 wide give x 81 centred, or 154 right-aligned with margin 8.
        switch (alignment)
        {
          case LayoutMode.TopCenter:
          case LayoutMode.BottomCenter:
            y = captionMarginY;
            x = (ClientSize.Width - Convert.ToInt32(captionSize.Width)) / 2;
            break;
          case LayoutMode.TopLeft:
          case LayoutMode.BottomLeft:
            y = captionMarginY;
            x = captionMarginX;
            break;
          case LayoutMode.TopRight:
          case LayoutMode.BottomRight:
            y = captionMarginY;
            x = ClientSize.Width - captionMarginX - Convert.ToInt32(captionSize.Width);
            break;
        }

        // A focused bar draws the caption in the style's focus font style; an inactive bar draws
        // it in a dimmed fore colour.
        if (Active)
        {
          if (this.Focused)
          {
            using (Font focusFont = new Font(captionFont.Name, captionFont.Size, Style.CaptionFocusFontStyle))
            using (SolidBrush brush = new SolidBrush(this.ForeColor))
              g.DrawString(_caption, focusFont, brush, x, y);
          }
          else
          {
            using (SolidBrush brush = new SolidBrush(this.ForeColor))
              g.DrawString(_caption, captionFont, brush, x, y);
          }
        }
        else
        {
          using (SolidBrush brush = new SolidBrush(StyleParser.Dim(this.ForeColor)))
            g.DrawString(_caption, captionFont, brush, x, y);
        }
      }

      // The selected item's caption is centred in the area under the caption band; GetItem returns
      // null for -1, so with no selection nothing is drawn.
      TabItem item = GetItem(_selectedIndex);
      if (item != null && !string.IsNullOrEmpty(item.Caption))
      {
        DrawHelper.DrawCenteredText(g, new Rectangle(0, captionHeight, ClientRectangle.Width, ClientRectangle.Height - captionHeight),
          this.Font, GetForeBrush(), item.Caption);
      }

      // An inactive bar hides the arrows, and each arrow is hidden at its end of the list.
      if (canMoveLeft && Active)
      {
        if (style.GetLeftImage() == null)
        {
          Brush brush = GetForeBrush();
          // A held text arrow switches to the highlight brush; an image arrow switches to its
          // inverse image.
          if (PressedDirection == -1)
            brush = GetHighlightBrush();
          DrawHelper.DrawCenteredText(g, leftButton, this.Font, brush, "<");
        }
        else
        {
          SkinElement image = null;
          if (PressedDirection == -1)
            image = style.GetLeftInvImage();
          else
            image = style.GetLeftImage();
          image.Draw(g, leftButton);
        }
      }

      if (canMoveRight && Active)
      {
        if (style.GetRightImage() == null)
        {
          Brush brush = GetForeBrush();
          if (PressedDirection == 1)
            brush = GetHighlightBrush();
          DrawHelper.DrawCenteredText(g, rightButton, this.Font, brush, ">");
        }
        else
        {
          SkinElement image = null;
          if (PressedDirection == 1)
            image = style.GetRightInvImage();
          else
            image = style.GetRightImage();
          image.Draw(g, rightButton);
        }
      }

      // Drawn last, across the whole client area.
      if (overlayVisible && overlay != null)
        overlay.Draw(g, ClientRectangle);

      g.Dispose();
    }

    /// <summary>
    /// Kept until DisposeBrushes; ApplyStyle and HighlightColor clear it so the next call picks up
    /// the current colour.
    /// </summary>
    protected Brush GetForeBrush()
    {
      if (ForeBrush == null)
        ForeBrush = new SolidBrush(this.ForeColor);
      return ForeBrush;
    }

    protected Brush GetHighlightBrush()
    {
      if (HighlightBrush == null)
        HighlightBrush = new SolidBrush(HighlightColor);
      return HighlightBrush;
    }

    private void DisposeBrushes()
    {
      if (ForeBrush != null)
        ForeBrush.Dispose();
      if (HighlightBrush != null)
        HighlightBrush.Dispose();
      ForeBrush = null;
      HighlightBrush = null;
    }

    #endregion Layout & Rendering

    #region Constructors &  Initialization

    public TouchTabBar()
    {
      // Until a style is applied, the title caption is measured and drawn in the control's default
      // font.
      captionFont = this.Font;
      InitializeComponent();

      // Attached after InitializeComponent, whose EndUpdate has already run UpdateLayout once.
      this.MouseDown += new MouseEventHandler(OnBarMouseDown);
      this.MouseUp += new MouseEventHandler(OnBarMouseUp);
    }

    /// <summary>
    /// Runs with layout suspended, and EndUpdate(false) then does a single UpdateLayout.
    /// </summary>
    void InitializeComponent()
    {
      BeginUpdate();
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.BackColor = System.Drawing.Color.Black;
      this.ForeColor = System.Drawing.Color.White;
      this.Name = "TouchTabBar";
      this.Size = new System.Drawing.Size(222, 41);
      this.GotFocus += new System.EventHandler(base_GotFocus);
      this.Resize += new System.EventHandler(base_Resize);
      this.LostFocus += new System.EventHandler(base_LostFocus);
      this.KeyDown += new System.Windows.Forms.KeyEventHandler(OnBarKeyDown);
      EndUpdate(false);
    }

    #endregion

    #region Mouse Handling

    /// <summary>
    /// Stored in parent coordinates from CoordinateHelper; MouseUp measures the gesture from
    /// mouseStart.
    /// </summary>
    private Point mouseDown = Point.Empty;
    private Point mouseStart = Point.Empty;
    /// <summary>
    /// Gesture thresholds in pixels: a swipe needs more than 30 horizontally and under 20 (4 × 5)
    /// vertically.
    /// </summary>
    private int step4TapY = 5;
    private int swipeLen4Action = 30;

    /// <summary>
    /// Only records where the gesture starts and highlights a pressed arrow; the selection changes
    /// on mouse up.
    /// </summary>
    void OnBarMouseDown(object sender, MouseEventArgs e)
    {
      if (!Active || !shown)
        return;

      if (e.Button == MouseButtons.Left)
      {
        mouseDown = CoordinateHelper.ConvertPointForParent(new Point(e.X, e.Y), sender as Control, this);
        mouseStart = mouseDown;
        // The left arrow is tested first and returns, so it wins where both rectangles hold the
        // point.
        if (canMoveLeft && leftButton.Contains(e.X, e.Y))
        {
          PressedDirection = -1;
          InvalidateBitmap();
          Invalidate();
          return;
        }

        if (canMoveRight && rightButton.Contains(e.X, e.Y))
        {
          PressedDirection = 1;
          InvalidateBitmap();
          Invalidate();
        }
      }
    }

    void OnBarMouseUp(object sender, MouseEventArgs e)
    {
      if (!Active || !shown)
        return;

      Point point = CoordinateHelper.ConvertPointForParent(new Point(e.X, e.Y), sender as Control, this);
      int dx = point.X - mouseStart.X;
      int dy = point.Y - mouseStart.Y;
      int ay = Math.Abs(dy);
      int ax = Math.Abs(dx);
      // Swipe: the sign of dx picks the direction, and one step is taken whatever the length.
      // Example: dx 45, dy 8 moves to the next item; dx -45 to the previous.
      if (ay < step4TapY*4 && ax > swipeLen4Action)
      {
        PressedDirection = 0;
        MoveSelection(dx);
        return;
      }

      // Tap: under 15 pixels in both directions. A tap on an enabled arrow steps once; a tap
      // anywhere else raises IndexChanged with the unchanged index.
      if (ax < 15 && ay < 15)
      {
        if (canMoveLeft && leftButton.Contains(e.X, e.Y))
        {
          PressedDirection = 0;
          MoveSelection(-1);
          return;
        }

        if (canMoveRight && rightButton.Contains(e.X, e.Y))
        {
          PressedDirection = 0;
          MoveSelection(1);
          return;
        }

        RaiseIndexChanged(_selectedIndex);
      }

      // The press became neither a swipe nor an arrow tap, so clear the arrow highlight.
      if (PressedDirection != 0)
      {
        PressedDirection = 0;
        InvalidateBitmap();
        Invalidate();
      }
    }

    // Handle Left & Right button moving.
    void MoveSelection(int step)
    {
      // Only the sign of step counts: any positive value moves one forward, any negative one back,
      // and 0 changes nothing. Moves past either end are ignored.
      int z = SelectedIndex; // actual index
      if (step > 0) z++;
      if (step < 0) z--;
      if (z < 0 || z >= items.Count)
        return;

      // Goes through the property, so the arrows, the repaint and Activated follow.
      SelectedIndex = z;
    }

    #endregion Mouse Handling

    #region UpdateArrows
    void UpdateArrows()
    {
      // Both are false when the list is empty or holds one item; 3 items at index 1 enable both.
      canMoveLeft = (_selectedIndex > 0); // check
      canMoveRight = (_selectedIndex < items.Count - 1);
    }
    #endregion UpdateArrows

    #region Events
    /// <summary>
    /// Raised by SelectedIndex on each selection change made outside a suspended update.
    /// </summary>
    void RaiseActivated()
    {
      if (Activated != null)
      {
        Activated(this);
      }
    }

    /// <summary>
    /// Raised by a tap outside the arrows, with the current index.
    /// </summary>
    void RaiseIndexChanged(int index)
    {
      if (IndexChanged != null)
      {
        IndexChanged(this, index);
      }
    }

    #endregion Events

    #region Style

    public TabStyle Style
    {
      get { return style; }
      // Applied at once. The object is kept, not copied, so later edits to it show only after
      // ApplyStyle runs again, for example by assigning it once more.
      set
      {
        style = value;
        ApplyStyle();
      }
    }

    #endregion Style

    #region Item Manipulation
    // add an item
    public int AddItem(string tabText)
    {
      return AddItem(tabText, null);
    }

    /// <summary>
    /// The key is the current count, so items get 0, 1, 2 and so on, and the same key is returned.
    /// </summary>
    public int AddItem(string tabText, object tag)
    {
      TabItem item = new TabItem();
      item.Caption = tabText;
      item.Tag = tag;
      item.Index = items.Count;
      items.Add(item.Index, item);

      // if no active item, set item to 0 ( to select first item ).
      if (_selectedIndex == -1)
        SelectedIndex = 0;
      else
        // or just update selection
        UpdateArrows();

      return item.Index;
    }

    /// <summary>
    /// Null for any key not present, -1 included.
    /// </summary>
    public TabItem GetItem(int index)
    {
      TabItem item = null;
      items.TryGetValue(index, out item);
      return item;
    }

    #endregion Item Manipulation

    #region Item Selection

    public int SelectedIndex
    {
      get { return _selectedIndex; }
      set
      {
        // Out-of-range values and the current index are ignored. During BeginUpdate the bitmap is
        // still dropped, but the repaint and Activated are skipped, and EndUpdate later repaints
        // without raising Activated.
        if (value < items.Count && value > -1 && _selectedIndex != value)
        {
          _selectedIndex = value;
          UpdateArrows();
          InvalidateBitmap();
          if (!layoutSuspended)
          {
            Invalidate();
            RaiseActivated();
          }
        }
      }
    }

    public TabItem SelectedItem
    {
      // Needs a selection: with -1 the dictionary indexer throws KeyNotFoundException.
      get { return items[_selectedIndex]; }
    }

    #endregion Item Selection

    #region Item BackgroundColor
    public Color HighlightColor
    {
      get { return highlightColor; }
      // Does not repaint; the new colour appears once the bitmap is next rebuilt.
      set
      {
        highlightColor = value;
        DisposeBrushes();
      }
    }
    #endregion Item BackgroundColor

    #region  Item Special 

    public int ItemCount
    {
      get { return items.Count; }
    }

    /// <summary>
    /// Clears the selection as well, so a later AddItem selects index 0 again.
    /// </summary>
    public void ClearItems()
    {
      items.Clear();
      _selectedIndex = -1;
      UpdateArrows();
      InvalidateBitmap();
      Invalidate();
    }
    #endregion Item Special

    #region UI Manipulation

    public bool IsActive
    {
      get { return Active; }
      // An inactive bar ignores mouse input, hides the arrows and dims the caption; the repaint is
      // skipped during suspended updates.
      set
      {
        if (Active == value)
          return;

        Active = value;
        if (layoutSuspended)
          return; // suspended layout

        InvalidateBitmap();
        Invalidate();
      }
    }

    public bool IsShown
    {
      get { return shown; }
      // Also sets Visible; while hidden, OnPaint and the mouse handlers do nothing.
      set
      {
        if (shown == value)
          return;

        shown = value;
        Visible = value;
        if (layoutSuspended)
          return; // suspended layout

        InvalidateBitmap();
        Invalidate();
      }
    }

    public Bitmap Snapshot
    {
      // Each read yields a new Bitmap that the caller must dispose; see TakeSnapshot.
      get { return TakeSnapshot(); }
    }

    /// <summary>
    /// Hides Control.AutoSize; here it only makes UpdateLayout take the height from the style's
    /// background image.
    /// </summary>
    public new bool AutoSize
    {
      get { return autoSize; }
      set
      {
        if (autoSize == value)
          return;

        autoSize = value;
        UpdateLayout();
      }
    }

    /// <summary>
    /// A flag, not a counter: one EndUpdate ends any number of BeginUpdate calls.
    /// </summary>
    public void BeginUpdate()
    {
      layoutSuspended = true;
      this.SuspendLayout();
    }

    /// <summary>
    /// Clears the flag before UpdateLayout so the deferred layout and repaint run now.
    /// </summary>
    public void EndUpdate(bool performLayout)
    {
      layoutSuspended = false;
      this.ResumeLayout(performLayout);
      UpdateLayout();
    }

    public void EndUpdate()
    {
      EndUpdate(false);
    }

    #endregion UI Manipulation

    #region override properties
    
    /// <summary>
    /// The title caption drawn in the band on top, apart from the item captions.
    /// </summary>
    public override string Text
    {
      get { return _caption; }
      set
      {
        // string.Compare takes null on either side, so a null caption is stored like an empty one.
        if (string.Compare(_caption, value) != 0)
        {
          _caption = value;
          Graphics g = this.CreateGraphics();
          captionSize = g.MeasureString(_caption, captionFont);
          g.Dispose();
          UpdateLayout();
        }
      }
    }
    #endregion override properties

    #region Alignment

    /// <summary>
    /// Only the caption's x follows it in RenderBitmap; UpdateLayout drops the bitmap so the
    /// caption is redrawn in its new place.
    /// </summary>
    public LayoutMode Alignment
    {
      get { return alignment; }
      set
      {
        alignment = value;
        UpdateLayout();
        Invalidate();
      }
    }
    #endregion Alignment

    #region DefStyle
    /// <summary>
    /// Reloads only when the context or the class name changed; otherwise it just records them.
    /// </summary>
    public void BindStyle(ScriptContext context, string className)
    {
      bool update = context != styleContext || className != styleClassName;
      styleClassName = className;
      styleContext = context;
      if (update)
      {
        ReloadStyle();
      }
    }

    /// <summary>
    /// Needs both a context and a non-empty class name; the result is cast to TabStyle, so an
    /// object of another type throws InvalidCastException.
    /// </summary>
    public void ReloadStyle()
    {
      if (styleClassName != "" && styleContext != null)
      {
        Style = (TabStyle)styleContext.Lookup(styleClassName);
      }
    }

    #endregion DefStyle

    #region MMI Communication

    /// <summary>
    /// Changes the first item whose Tag equals userdata and stops there; items with a null Tag
    /// never match. Only a change to the selected item triggers a repaint.
    /// </summary>
    public void SetItemText(Object userdata, string value)
    {
      for (int i = 0; i < items.Count; i++)
      {
        TabItem item = items[i];

        if (item.Tag != null && item.Tag.Equals(userdata))
        {
          if (item.Caption != value)
          {
            item.Caption = value;

            if (i == SelectedIndex && !layoutSuspended)
            {
              InvalidateBitmap();
              Invalidate();
            }
          }
          break;
        }
      }
    }

    // Left and Right come to KeyDown rather than moving the focus to another control.
    protected override bool IsInputKey(Keys keyData)
    {
      return keyData == Keys.Left || keyData == Keys.Right || base.IsInputKey(keyData);
    }

    /// <summary>
    /// Left and Right step the selection by one, like the arrow buttons; other keys are left
    /// unhandled.
    /// </summary>
    private void OnBarKeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Left)
      {
        MoveSelection(-1);
        e.Handled = true;
      }
      else
      {
        if (e.KeyCode == Keys.Right)
        {
          MoveSelection(1);
          e.Handled = true;
        }
      }
    }

    #endregion MMI Communication

    #region Item fill

    /// <summary>
    /// Only stores the element; nothing repaints until the bitmap is next rebuilt.
    /// </summary>
    public void SetOverlay(SkinElement element)
    {
      overlay = element;
    }

    /// <summary>
    /// Repaints only when the value actually changes.
    /// </summary>
    public void SetOverlayVisible(bool visible)
    {
      if (overlayVisible != visible)
      {
        overlayVisible = visible;
        InvalidateBitmap();
        Invalidate();
      }
    }
    #endregion

    public void Reserved(int value)
    {
    }

    #region Offscreen rendering
    public bool IsOwnerDrawn
    {
      get
      {
        return false;
      }
      set
      {
      }
    }

    public Bitmap TakeSnapshot()
    {
      // Reuses the cached bitmap if there is one, so nothing is redrawn unless something dropped
      // it.
      RenderBitmap(true);
      // The caller owns the result: with RetainBitmap false it gets the only reference and the
      // control draws a new bitmap next time, else it gets a copy of the cached one.
      var snapshot = offscreenBitmap;
      if (!retainBitmap)
        offscreenBitmap = null;
      else
        snapshot = (Bitmap)offscreenBitmap.Clone();

      return snapshot;
    }

    /// <summary>
    /// Does not touch the current cache; takes effect at the next paint or snapshot.
    /// </summary>
    public bool RetainBitmap
    {
      get
      {
        return retainBitmap;
      }
      set
      {
        retainBitmap = value;
      }
    }
    #endregion Offscreen rendering

    /// <summary>
    /// Also releases the offscreen bitmap and the cached brushes.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
          components.Dispose();
        InvalidateBitmap();
        DisposeBrushes();
      }
      base.Dispose(disposing);
    }
  }
}
