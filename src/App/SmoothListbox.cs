/*
 * Hosts a horizontal strip of controls on an inner panel that the user drags with the mouse and
 * flings, and raises an invoked callback when an item is tapped. Mouse handlers attached to the
 * items record the press and move the panel while dragging. On release they either select an item
 * or turn the last drag step into a velocity. A 50 ms timer then calls Animate, which decays that
 * velocity into panel shifts and, once it is spent, eases an overscrolled panel back to its edge.
 * Skins from a ScriptContext set colours, font and height, and painting draws a cached back
 * buffer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Forms.Layout;

namespace App
{
  ///<Summary>
  ///TouchToolbar - a horizontally scrolling item bar with kinetic dragging, snap back and xml based skins.
  ///</summary>
  public class SmoothListbox : UserControl
  {
    #region UI Variabler

    ///<summary> Required designer variable.</summary> 
    private System.ComponentModel.IContainer components;

    #endregion

    #region Hidden
    /// <summary>
    /// Ticks every 50 ms while a glide or snap back runs; Animate disables it once neither is
    /// needed.
    /// </summary>
    private Timer animationTimer;
    /// <summary>
    /// Holds the item controls side by side; scrolling changes its Left, so a negative Left shows
    /// later items.
    /// </summary>
    private Panel itemsPanel;
    /// <summary>
    /// Cached rendering of the background colour and skin background, built lazily in OnPaint and
    /// dropped by ClearBuffer when size, skin or rendering state changes.
    /// </summary>
    private Bitmap backBuffer = null;
    /// <summary>
    /// When true, UpdateLayout returns at once without resizing or repainting.
    /// </summary>
    private bool layoutLocked;
    private ScriptContext skinContext = null;
    /// <summary>
    /// Multicast callback raised with this control and the chosen item; changed only through the
    /// synchronized add and remove methods.
    /// </summary>
    private InvokedHandler invokedHandler;
    /// <summary>
    /// The three handler delegates are created once in the constructor so that the same instances
    /// can be detached again in RemoveItem.
    /// </summary>
    private MouseEventHandler mouseDownHandler;
    private MouseEventHandler mouseUpHandler;
    private MouseEventHandler mouseMoveHandler;
    /// <summary> Clean up any resources being used.</summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      // The back buffer is a GDI+ bitmap owned by this control, so it is released here as well.
      if (disposing && backBuffer != null)
      {
        backBuffer.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>  Required method for Designer support - do not modify  the contents of this method with the code editor.</summary> 
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.animationTimer = new System.Windows.Forms.Timer(this.components);
      this.itemsPanel = new System.Windows.Forms.Panel();
      this.SuspendLayout();
      // 
      // animationTimer
      // 
      this.animationTimer.Interval = 50;
      this.animationTimer.Tick += new System.EventHandler(this.OnAnimationTick);
      // 
      // itemsPanel
      // 
      this.itemsPanel.Anchor = AnchorStyles.None;
      this.itemsPanel.Location = new System.Drawing.Point(3, 3);
      this.itemsPanel.Name = "itemsPanel";
      this.itemsPanel.Size = new System.Drawing.Size(153, 85);
      this.itemsPanel.MouseDown += new MouseEventHandler(this.itemsPanel_MouseDown);
      // 
      // TouchToolbar
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.BorderStyle = BorderStyle.FixedSingle;
      this.Controls.Add(this.itemsPanel);
      this.Name = "TouchToolbar";
      this.Size = new System.Drawing.Size(159, 91);
      this.ResumeLayout(false);
    }
    #endregion
    #region Variabler

    #region private variables
    protected ToolbarSkin CurrentSkin = new ToolbarSkin();
    private bool isRendering = true;
    private bool isActive = true;
    private string skinName = "";

    #endregion
    #region pointer variables
    /// <summary>
    /// True while a fling is moving the panel; a tap during that time stops the glide instead of
    /// selecting an item.
    /// </summary>
    private bool isAnimating;
    /// <summary>
    /// Press and last drag positions, both in this control's coordinates, so moves that start and
    /// end over different item controls still compare correctly.
    /// </summary>
    private Point pressPoint = Point.Empty;
    private Point lastPoint = Point.Empty;
    /// <summary>
    /// Half-width and half-height of the box around the press point within which a release still
    /// counts as a click.
    /// </summary>
    private int clickMarginX = 10;
    private int clickMarginY = 10;
    /// <summary>
    /// Together with clickMarginY * 4 (40 px), this marks a vertical swipe: more than 40 px
    /// vertical and under 20 px horizontal.
    /// </summary>
    private int dragMarginX = 20;
    /// <summary>
    /// Smallest per-tick step in pixels that still counts as gliding; below it Animate switches to
    /// snap back.
    /// </summary>
    private double minimumStep = 1.0D;
    /// <summary>
    /// Pixels of horizontal movement needed before a move drags the panel or a release starts a
    /// fling.
    /// </summary>
    private int dragThreshold = 5;
    private long pressTime;
    /// <summary>
    /// Horizontal distance of the latest accepted drag step; on release it becomes the fling
    /// velocity.
    /// </summary>
    private int dragDelta;
    /// <summary>
    /// Set by each handled move and cleared on each timer tick, so while the timer runs at most one
    /// move per tick is processed.
    /// </summary>
    private bool isMoving;
    private object pressedSender;
    private object pressedItem;
    private bool isPointerPressed;
    /// <summary>
    /// Glide speed in pixels per second; each tick moves the panel by velocity times the timer
    /// interval in seconds.
    /// </summary>
    private float velocity;
    #endregion

    #region public variables
    /// <summary>
    /// When true, a vertical swipe over an item selects that item.
    /// </summary>
    public bool SelectOnRelease = true;
    /// <summary>
    /// Fraction of the remaining overscroll closed on each snap-back tick.
    /// </summary>
    private float snapBackFactor = 0.20F;
    /// <summary>
    /// Multiplier from the last drag step in pixels to the starting velocity.
    /// </summary>
    private float dragDistanceFactor = 50F;

    private float maxVelocity = 500F;

    /// <summary>
    /// Multiplier applied to velocity on each tick before the step is computed.
    /// </summary>
    private float deaccelerationFactor = 0.9F;

    #endregion

    #region private settings
    private bool clipOverflow = false;
    private bool autoHideItems = false;

    #endregion

    public SmoothListbox()
    {
      // This call is required by the Windows.Forms Designer.
      this.InitializeComponent();
      mouseDownHandler = new System.Windows.Forms.MouseEventHandler(this.OnItemMouseDown);
      mouseUpHandler = new System.Windows.Forms.MouseEventHandler(this.OnItemMouseUp);
      mouseMoveHandler = new System.Windows.Forms.MouseEventHandler(this.OnItemMouseMove);
    }
    #endregion

    #region Animasjon

    private void OnAnimationTick(object sender, EventArgs e)
    {
      // Clearing the flag lets the next mouse move be handled while the timer runs.
      this.isMoving = false;

      this.Animate();
    }

    /// <summary>
    /// Advances one timer step: first a decaying glide, then snap back of any overscroll once the
    /// glide is spent. Example: velocity 400 becomes 360 on the first tick and moves 0.05 * 360 =
    /// 18 px; the glide ends once velocity falls below 20, where the step drops under 1 px.
    /// </summary>
    private void Animate()
    {
      // The pointer owns the panel while it is pressed, so neither glide nor snap runs.
      if (this.isPointerPressed)
        return;

      this.velocity *= this.deaccelerationFactor;
      float elapsed = this.animationTimer.Interval / 1000F;
      float step = elapsed * this.velocity;

      if (Math.Abs(step) >= this.minimumStep)
      {
        // A glide stops as soon as the panel has passed either edge; with velocity zero, later
        // ticks take the snap-back branch instead.
        if (this.itemsPanel.Left > 0 || this.itemsPanel.Left + this.itemsPanel.Width < this.ClientSize.Width)
        {
          this.velocity = 0F;
          return;
        }
        this.isAnimating = true;
        // Once the strip glides, the pressed item loses its pressed state and the reference is
        // cleared.
        if (this.pressedItem != null)
        {
          if (this.pressedItem is SelectableItem)
            (this.pressedItem as SelectableItem).SetPressed(false);
          this.pressedItem = null;
        }
        AdjustPanelLeft((int)step);
        return;
      }

      this.isAnimating = false;
      bool bSnapping = false;
      // Example with snapBackFactor 0.2: Left 30 moves by -6 to 24, then by -4 to 20, and so on;
      // the Math.Max(1, ...) floor closes small gaps one pixel per tick, so Left reaches exactly
      // 0.
      if (this.itemsPanel.Left != 0)
      {
        if (this.itemsPanel.Left > 0)
        {
          AdjustPanelLeft(-Math.Max(1, (int)(this.snapBackFactor * this.itemsPanel.Left)));
          bSnapping = true;
        }
        else if (this.itemsPanel.Width > this.ClientSize.Width)
        {
          // When the panel is wider than the view, only a gap on the right is pulled closed,
          // moving the panel right.
          int nRight = this.itemsPanel.Left + this.itemsPanel.Width;
          if (nRight < this.ClientSize.Width)
          {
            AdjustPanelLeft(Math.Max(1, (int)(this.snapBackFactor * (this.ClientSize.Width - nRight))));
            bSnapping = true;
          }
        }
        else
        {
          // A panel no wider than the view that sits left of 0 is pulled right towards 0, since
          // -Left is positive.
          AdjustPanelLeft(Math.Max(1, -(int)(this.snapBackFactor * this.itemsPanel.Left)));
          bSnapping = true;
        }
      }
      // The timer stops only when there is neither glide nor snap left to do.
      if (!bSnapping)
        this.animationTimer.Enabled = false;
    }

    #endregion

    #region Events

    /// <summary>
    /// Every resize re-runs UpdateLayout, including resizes caused by UpdateLayout setting Height
    /// itself.
    /// </summary>
    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);
      this.UpdateLayout();
    }

    #region Pointer
    /// <summary>
    /// Maps any control under the pointer to the item that is a direct child of itemsPanel by
    /// walking up its parents; this control and the panel map to null. The input must be a
    /// descendant of itemsPanel for the walk to end.
    /// </summary>
    private Control GetItemControl(Control control)
    {
      if (control == null || control == this || control == this.itemsPanel)
        return null;
      while (control.Parent != this.itemsPanel)
      {
        control = control.Parent;
      }
      return control;
    }

    private void OnItemMouseDown(object sender, MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Left)
      {
        // Only a left-button press is tracked; the press point is converted from the sender's
        // coordinates to this control's.
        this.isPointerPressed = true;
        this.pressTime = DateTime.Now.Ticks;
        this.pressPoint = CoordinateHelper.ConvertPointForParent(new Point(e.X, e.Y), sender as Control, this);
        this.lastPoint = this.pressPoint;
        this.pressedSender = sender;
        this.pressedItem = sender;

        if (pressedItem != null && pressedItem is SelectableItem)
        {
          (this.pressedItem as SelectableItem).SetPressed(true);
        }
      }
    }

    private void OnItemMouseMove(object sender, MouseEventArgs e)
    {
      // While the timer runs, isMoving limits handling to one move per tick.
      if (e.Button == MouseButtons.Left && (!this.isMoving || !this.animationTimer.Enabled))
      {
        this.isMoving = true;

        Point location = CoordinateHelper.ConvertPointForParent(new Point(e.X, e.Y), sender as Control, this);
        int dy = location.Y - this.lastPoint.Y;
        int dx = location.X - this.lastPoint.X;
        // A mostly vertical move is ignored here and left to the release handler.
        if (Math.Abs(dy) > this.clickMarginY * 4 && Math.Abs(dx) < this.dragMarginX)
        {
          return;
        }

        // No drag is allowed while the panel is overscrolled; snap back must bring it inside
        // first.
        if (this.itemsPanel.Left > 0 || this.itemsPanel.Left + this.itemsPanel.Width < this.ClientSize.Width)
          return;

        this.dragDelta = dx;

        // lastPoint advances only after a step larger than dragThreshold, so small moves add up
        // against the old point until they pass 5 px.
        if (Math.Abs(this.dragDelta) > this.dragThreshold)
        {
          // Starting the timer here lets Animate snap back after release even without a fling.
          this.animationTimer.Enabled = true;
          AdjustPanelLeft(dx);
          this.lastPoint = location;
        }
      }
    }

    /// <summary>
    /// Raises the invoked callback for an item: a SelectableItem only when CanInvoke returns true,
    /// any other control only when it is Enabled. The strip is re-arranged afterwards whether or
    /// not the item was invoked; a null control does nothing.
    /// </summary>
    private void SelectItem(Control control)
    {
      if (control != null)
      {
        if (control is SelectableItem)
        {
          if ((control as SelectableItem).CanInvoke())
          {
            InvokeItem(control);
          }
        }
        else if (control.Enabled)
          this.InvokeItem(control);

        this.ArrangeItems();
      }
    }

    private void OnItemMouseUp(object sender, MouseEventArgs e)
    {
      // The pressed look is removed first on every release, whether drag or click.
      if (this.pressedItem != null && pressedItem is SelectableItem)
      {
        (this.pressedItem as SelectableItem).SetPressed(false);
      }

      bool bIsDrag = false;
      Point location = CoordinateHelper.ConvertPointForParent(new Point(e.X, e.Y), sender as Control, this);
      int dx = location.X - this.lastPoint.X;
      int dy = location.Y - this.lastPoint.Y;
      // A release more than 40 px above or below the last drag point and within 20 px horizontally
      // is a vertical swipe. It stops any glide and, with SelectOnRelease, selects the originally
      // pressed item rather than the one under the pointer.
      if (Math.Abs(dy) > this.clickMarginY * 4 && Math.Abs(dx) < this.dragMarginX)
      {
        this.velocity = 0F;
        bIsDrag = true;
        Control item = this.GetItemControl(this.pressedSender as Control);
        if (this.SelectOnRelease)
          SelectItem(item);
      }
      // A horizontal drag becomes a fling only if its last step exceeded dragThreshold; otherwise
      // motion stops.
      if (this.isMoving && !bIsDrag)
      {
        if (Math.Abs(this.dragDelta) > this.dragThreshold)
        {
          // Example: a last step of 8 px with factor 50 gives 400 px/s, while a step of -15 gives
          // -750, which is clamped to -500.
          this.velocity = Math.Min(Math.Max(this.dragDistanceFactor * this.dragDelta, -this.maxVelocity), this.maxVelocity);

          this.dragDelta = 0;
          this.Animate();
        }
        else
        {
          this.velocity = 0F;
          this.isAnimating = false;
        }
      }

      if (e.Button == System.Windows.Forms.MouseButtons.Left && !bIsDrag)
      {
        // A release within 10 px of the press point on both axes is a tap: during a glide it only
        // stops the glide, otherwise it selects the item under the pointer.
        if (CheckPointsMargin(this.pressPoint, CoordinateHelper.ConvertPointForParent(new Point(e.X, e.Y),
        sender as Control, this)))
        {
          if (this.isAnimating)
          {
            this.velocity = 0F;
          }
          else
          {
            SelectItem(this.GetItemControl(sender as Control));
          }
        }
      }
      // Clearing the press lets later timer ticks glide or snap back.
      this.isPointerPressed = false;
    }

    /// <summary>
    /// Shifts the panel horizontally; positive values move it right, showing earlier items. Layout
    /// is suspended around the change and resumed with a layout pass.
    /// </summary>
    private void AdjustPanelLeft(int nAdjust)
    {
      if (nAdjust == 0)
        return;
      this.SuspendLayout();
      this.itemsPanel.Left += nAdjust;
      this.ResumeLayout(true);
    }

    #endregion
    #endregion

    #region Items

    /// <summary>
    /// Lays items out left to right from x 0 at the panel's height and sizes the panel to their
    /// total width. Example: widths 40, 60 and 50 place items at 0, 40 and 100 and make the panel
    /// 150 wide; with no items the width is 0.
    /// </summary>
    public void ArrangeItems()
    {
      int nWidth = 0;
      foreach (Control control in this.itemsPanel.Controls)
      {
        control.Location = new Point(nWidth, 0);
        control.Height = this.itemsPanel.ClientSize.Height;
        nWidth += control.Width;
      }
      this.itemsPanel.Width = nWidth;
    }


    /// <summary>
    /// Styles a ToolbarButton from the current skin by its lower-cased ItemName and gives it the
    /// skin margin as height if it has none, then adds the control once. A SelectableItem gets its
    /// position as index. Adding a control that is already present throws ArgumentException after
    /// the styling has run.
    /// </summary>
    public void AddItem(Control control)
    {
      if (control as ToolbarButton != null)
      {
        ToolbarButton button = control as ToolbarButton;
        if (button.Height == 0)
          button.Height = this.CurrentSkin.Margin;

        ItemStyle style = null;
        this.Skin.ToolItems.TryGetValue(button.ItemName.ToLower(), out style);
        if (style != null)
          button.ApplyStyle(style);
      }

      if (!this.itemsPanel.Controls.Contains(control))
      {
        this.itemsPanel.Controls.Add(control);
        this.ArrangeItems();
        if (control is SelectableItem)
          (control as SelectableItem).SetIndex(this.itemsPanel.Controls.Count - 1);

        DrawHelper.AttachMouseHandlers(this, this.mouseDownHandler, this.mouseUpHandler, this.mouseMoveHandler, null);
      }
      else
        throw new ArgumentException("Each item in SmoothListbox must be a unique Control", "control");
    }

    /// <summary>
    /// After removal, the remaining SelectableItem indices are renumbered to match their new
    /// positions, and ArrangeItems closes the gap.
    /// </summary>
    public void RemoveItem(Control control)
    {
      this.itemsPanel.Controls.Remove(control);
      DrawHelper.DetachMouseHandlers(control, this.mouseDownHandler, this.mouseUpHandler, this.mouseMoveHandler);
      for (int i1 = 0; i1 < itemsPanel.Controls.Count; i1++)
      {
        Control item = itemsPanel.Controls[i1];
        if (item is SelectableItem)
          (item as SelectableItem).SetIndex(i1);
      }
      this.ArrangeItems();
    }



    /// <summary>
    /// Stops any glide and shows the first item; the timer state is left unchanged.
    /// </summary>
    public void ResetScroll()
    {
      this.velocity = 0F;
      this.itemsPanel.Left = 0;
      this.ArrangeItems();
    }



    #endregion

    #region skins

    /// <summary>
    /// Items are restyled only when the context or skin name differs from the last call; passing
    /// the same pair again does nothing.
    /// </summary>
    public void LoadSkin(ScriptContext skinner, string newSkin)
    {
      bool forceUpdate = skinner != skinContext || newSkin != skinName;
      skinName = newSkin;
      skinContext = skinner;
      if (forceUpdate)
        this.RefreshItems(true);

    }


    /// <summary>
    /// Re-reads the named skin when both name and context are set, replacing CurrentSkin through
    /// the Skin setter. With cascade, every ToolbarButton is restyled. Unlike in AddItem, the style
    /// is applied before the height fallback, so the margin is used only if the height is still 0
    /// after styling.
    /// </summary>
    public void RefreshItems(bool cascade)
    {
      if (skinName != "" && skinContext != null)
      {
        // The cast throws InvalidCastException if the looked-up object is not a ToolbarSkin.
        this.Skin = (ToolbarSkin)skinContext.Lookup(skinName);
      }
      if (cascade)
      {
        foreach (Control c in itemsPanel.Controls)
        {
          ToolbarButton button = c as ToolbarButton;
          if (button != null)
          {
            ItemStyle style = null;
            this.Skin.ToolItems.TryGetValue(button.ItemName.ToLower(), out style);
            if (style != null)
              button.ApplyStyle(style);
            if (button.Height == 0)
              button.Height = this.CurrentSkin.Margin;
          }
        }
      }
    }

    public ToolbarSkin Skin
    {
      get { return this.CurrentSkin; }
      set
      {
        // A null skin is ignored and the current one is kept.
        if (value == null)
          return;
        this.CurrentSkin = value;
        this.ApplySkin();
      }
    }

    public bool IsRendering
    {
      get { return this.isRendering; }
      set
      {
        // Toggling drops the back buffer and repaints.
        if (this.isRendering != value)
        {
          this.isRendering = value;
          this.ClearBuffer();
          this.Invalidate();
        }
      }
    }

    public bool Active
    {
      get { return this.isActive; }
      set
      {
        if (this.isActive != value)
        {
          this.isActive = value;
          // Going inactive also hides the control, and OnPaint draws nothing while inactive.
          this.Visible = value;
          this.Invalidate();
        }
      }
    }

    /// <summary>
    /// A negative Margin is replaced in the skin object itself by the current height, so later
    /// layouts keep that height.
    /// </summary>
    private void ApplySkin()
    {
      this.BackColor = CurrentSkin.BackgroundColor;
      this.ForeColor = CurrentSkin.ForeColor;
      this.Font = new Font(CurrentSkin.FontFamily,
      CurrentSkin.FontSize, CurrentSkin.NormalFontStyle);
      if (CurrentSkin.Margin < 0)
        CurrentSkin.Margin = Height;
      this.UpdateLayout();
    }

    /// <summary>
    /// Height comes from a positive skin margin, otherwise from the skin background image. The
    /// items panel and every item are then stretched to the client height, and the cached buffer is
    /// dropped. Setting Height can raise OnResize, which re-enters this method before the outer
    /// call finishes.
    /// </summary>
    private void UpdateLayout()
    {
      if (!this.layoutLocked)
      {
        if (CurrentSkin.Margin > 0)
        {
          this.Height = CurrentSkin.Margin;
        }
        else if (CurrentSkin.GetBackground() != null)
        {
          this.Height = CurrentSkin.GetBackground().GetHeight();
        }
      }
      else
        return;
      this.itemsPanel.Location = new Point(this.ClientRectangle.Location.X, this.ClientRectangle.Location.Y);
      this.itemsPanel.Height = this.ClientSize.Height;

      foreach (Control c in this.itemsPanel.Controls)
      {
        c.Height = this.itemsPanel.ClientSize.Height;
      }
      this.ClearBuffer();
      this.Invalidate();
    }

    private void ClearBuffer()
    {
      this.RenderBuffer(false);
    }

    /// <summary>
    /// With false, it only disposes the cache. With true, it builds the cache once at the control's
    /// size if it is missing and keeps it until cleared, so a change of size or skin must clear it
    /// first.
    /// </summary>
    private void RenderBuffer(bool abForceRedraw)
    {
      if (!abForceRedraw)
      {
        if (this.backBuffer != null)
        {
          this.backBuffer.Dispose();
          this.backBuffer = null;
        }
        return;
      }
      if (abForceRedraw && this.backBuffer != null)
        return;
      this.backBuffer = new Bitmap(this.Width, this.Height, System.Drawing.Imaging.PixelFormat.Format32bppRgb);
      Graphics graphics = Graphics.FromImage(this.backBuffer);
      if (this.BackColor != Color.Transparent)
        graphics.Clear(this.BackColor);
      if (this.CurrentSkin.GetBackground() != null)
        this.CurrentSkin.GetBackground().Draw(graphics, this.ClientRectangle);

      graphics.Dispose();
    }



    #endregion

    #region hidden Paint Events

    /// <summary>
    /// Left empty so no default background erase is painted before the back buffer, which covers
    /// the whole control.
    /// </summary>
    protected override void OnPaintBackground(PaintEventArgs e)
    {
    }
    protected override void OnPaint(PaintEventArgs e)
    {
      if (!this.isActive)
        return;
      this.RenderBuffer(true);
      e.Graphics.DrawImage(this.backBuffer, 0, 0);
    }
    #endregion

    #region Sending Events

    /// <summary>
    /// Synchronized locks on this instance, so concurrent add and remove calls do not lose
    /// handlers.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddInvokedHandler(InvokedHandler handler)
    {
      this.invokedHandler += handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveInvokedHandler(InvokedHandler handler)
    {
      this.invokedHandler -= handler;
    }

    private void InvokeItem(Control control)
    {
      if (this.invokedHandler != null)
        this.invokedHandler(this, control);
    }

    #endregion

    #region Previous Location Handlings

    /// <summary>
    /// Inclusive box test. Example with margins of 10: press (100, 50) and release (110, 60) is a
    /// click, but release (111, 50) is not.
    /// </summary>
    private bool CheckPointsMargin(Point prev, Point curs)
    {
      if (
          (curs.X <= prev.X + this.clickMarginX &&
           curs.X >= prev.X - this.clickMarginX &&
           curs.Y <= prev.Y + this.clickMarginY &&
           curs.Y >= prev.Y - this.clickMarginY)
          )
      {
        // It has not moved from it's previous location, so it is still clicked
        return true;
      }

      return false;
    }

    #endregion

    #region Slack
    
    public float SnapBackFactor
    {
      get
      {
        return this.snapBackFactor;
      }
      set
      {
        // Both ends are excluded; snap back uses a 1 px floor, so even small factors still close
        // the gap.
        if (value <= 0 || value >= 1)
        {
          throw new ArgumentException(
          "SnapBackFactor must fall within exclusive range 0.0 < value < 1.0", "value");
        }
        this.snapBackFactor = value;
      }
    }

    public float DragDistanceFactor
    {
      get
      {
        return this.dragDistanceFactor;
      }
      set
      {
        if (value < 1)
        {
          throw new ArgumentException(
              "DragDistanceFactor must be greater than or equal to 1.0", "value");
        }
        this.dragDistanceFactor = value;
      }
    }

    public float MaxVelocity
    {
      get
      {
        return this.maxVelocity;
      }
      set
      {
        if (value < 1)
        {
          throw new ArgumentException(
              "MaxVelocity must be greater than or equal to 1.0", "value");
        }
        this.maxVelocity = value;
      }
    }

    public float DeaccelerationFactor
    {
      get
      {
        return this.deaccelerationFactor;
      }
      set
      {
        // Must stay below 1 so that velocity shrinks each tick; at 1 the step would never drop
        // under minimumStep and the glide would run until an edge is reached.
        if (value <= 0 || value >= 1)
        {
          throw new ArgumentException(
          "DeaccelerationFactor must fall within exclusive range 0.0 < value < 1.0", "value");
        }
        this.deaccelerationFactor = value;
      }
    }


    public bool ClipOverflow
    {
      get { return this.clipOverflow; }
      set { this.clipOverflow = value; }
    }

    public bool AutoHideItems
    {
      get { return this.autoHideItems; }
      set { this.autoHideItems = value; }
    }

    /// <summary>
    /// Returns itemsPanel's live collection; adding through it skips AddItem's styling, layout,
    /// indexing and handler wiring.
    /// </summary>
    public System.Windows.Forms.Control.ControlCollection Items
    {
      get { return this.itemsPanel.Controls; }
    }
    #endregion
    private void itemsPanel_MouseDown(object sender, MouseEventArgs e)
    {

    }


  }
}
