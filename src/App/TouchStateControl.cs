using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace App
{
	/// <summary>
	/// Draws everything into one bitmap and blits it on paint, so background, indicator, text and
	/// overlay always come from a single rebuild.
	/// </summary>
	public class TouchStateControl : UserControl, IDisplayItem
	{
		#region Member Variables

		// Drawing Stuff
		IContainer components;
		SizeF textSize = new SizeF(); // measured size of the text
		int hMargin = 8;        // space from left border for text
		int vMargin = 8;  // vertical space from borders
		Rectangle indicatorBounds = new Rectangle();
		bool suspended = false; // are we suspending layout
		Bitmap cachedBitmap = null; // cache for rendering
		StateCollection states = new StateCollection();  // style object
		LayoutMode arrangement;
		string text = "";  // the displayed text
		bool textVisible = true;
		bool styleHeight = true; // should the height be overwritten by the style height
		bool shown = true; // is the control visible or not
		bool overlayEnabled = false; // is an overlay required
		SkinElement overlay = null; // overlay if required
		bool cacheBitmap = true; // should we cache the bitmap

		// Data Binding
		string bindValue = "";			// if data bound - the text we wanna match
		ScriptContext bindSource = null;  // if data bound - the source
		#endregion

		#region Events
		string stateKey; // state to be set
		EventHandler activated; // event handler to our activation
		#endregion

		#region Dispose
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) { components.Dispose(); }
			if (disposing) { BackgroundBitmap(); }
			base.Dispose(disposing);
		}
		#endregion

		#region Initialization
		#region InitializeComponent
		/// <summary>
		/// BeginUpdate holds PositionElements back while the handlers are attached, and EndUpdate
		/// runs it once at the end.
		/// </summary>
		private void InitializeComponent()
		{
			BeginUpdate();
			// 
			// TouchState
			//
			AutoScaleDimensions = new SizeF(96F, 96F);
			AutoScaleMode = AutoScaleMode.Dpi;
			Name = "TouchState";
			Size = new Size(240, 76);
			GotFocus += new EventHandler(OnGotFocus);
			MouseDown += new MouseEventHandler(OnMouseDown);
			Resize += new EventHandler(OnResize);
			KeyPress += new KeyPressEventHandler(OnKeyPress);
			LostFocus += new EventHandler(OnLostFocus);
			MouseUp += new MouseEventHandler(OnMouseUp);
			EndUpdate(false);
		}
		#endregion

		#region CreateStyle
		/// <summary>
		/// Font comes from the style, so it must be set before any text measuring that relies on
		/// Font.
		/// </summary>
		private void CreateStyle()
		{
			BackColor = States.BackgroundColor;
			ForeColor = States.ForeColor;
			Font = new Font(States.FontFamily, States.FontSize, States.NormalFontStyle);

			ItemStyle mystate = null;
			if (!string.IsNullOrEmpty(stateKey))
			{
				States.VisualStates.TryGetValue(stateKey, out mystate);
			}

			if (mystate != null && mystate.Indicator() != null)
			{
				indicatorBounds.Width = mystate.Indicator().GetWidth();
				indicatorBounds.Height = mystate.Indicator().GetHeight();
			}

			PositionElements();

			// quickfix: shaping into right position
			if ((indicatorBounds.Top + indicatorBounds.Height + (2 * vMargin)) > ClientSize.Height)
			{
				ClientSize = new Size(ClientSize.Width, indicatorBounds.Top + indicatorBounds.Height + (2 * vMargin));
			}
		}
		#endregion

		#region PositionElements
		/// <summary>
		/// Does nothing while updates are suspended; when not suspended, every layout change drops
		/// the cached bitmap and repaints.
		/// </summary>
		private void PositionElements()
		{
			if (suspended) { return; }
			if (styleHeight && (States.GetBackground() != null))
				Height = States.GetBackground().GetHeight();
			int myheight = indicatorBounds.Height;
			// Centres on the taller of indicator and text, so a 30 px text beside a 24 px
			// indicator centres on 30.
			if (textSize.Height > myheight)
			{
				myheight = Convert.ToInt32(textSize.Height);
			}
			indicatorBounds.Location = new Point(ClientSize.Width - hMargin - indicatorBounds.Width, (ClientSize.Height - myheight) / 2);
			BackgroundBitmap();
			Invalidate();
		}
		#endregion

		#region OnActivated
		/// <summary>
		/// Raises Activated; this runs for a mouse-up inside the indicator or for any key press.
		/// </summary>
		private void OnActivated()
		{
			if (activated != null)
			{
				activated(this, new EventArgs());
			}
		}
		#endregion

		#endregion

		public TouchStateControl()
		{
			InitializeComponent();

		}

		#region OnGotFocus
		private void OnGotFocus(object sender, EventArgs e)
		{
			BackgroundBitmap();
			Invalidate();
		}
		#endregion

		#region OnLostFocus
		private void OnLostFocus(object sender, EventArgs e)
		{
			BackgroundBitmap();
			Invalidate();
		}
		#endregion

		#region BackgroundBitmap
		private void BackgroundBitmap()
		{
			BackgroundBitmap(false);
		}
		#endregion

		#region BackgroundBitmap
		/// <summary>
		/// Without force, only drops the cache so the next paint rebuilds it; with force, builds
		/// the bitmap only if none exists.
		/// </summary>
		private void BackgroundBitmap(bool force)
		{
			if (!force)
			{
				// We destroy
				if (cachedBitmap != null)
				{
					cachedBitmap.Dispose();
					cachedBitmap = null;
				}
				return;
			}
			else
			{
				// we want it & it exists
				if (force && (cachedBitmap != null))
				{
					return;
				}
			}
			// we wanna cache

			cachedBitmap = new Bitmap(Width, Height, PixelFormat.Format32bppRgb);

			// create new graphics object from bitmap
			Graphics g = Graphics.FromImage(cachedBitmap);

			if (BackColor != Color.Transparent)
			{
				g.Clear(BackColor);
			}
			// draw the style specific background
			if (States.GetBackground() != null)
			{
				States.GetBackground().Draw(g, new Rectangle(0, 0, States.GetBackground().GetWidth(), States.GetBackground().GetHeight()));
			}

			// Vertically centres the text using the size measured when Text was last set.
			int y = (ClientSize.Height - Convert.ToInt32(textSize.Height)) / 2;
			int x = hMargin; // point at which to draw text

			// draw the indicator
			ItemStyle mystate = null;
			if (!string.IsNullOrEmpty(stateKey))
			{
				// check if we do have a state for it from the style
				States.VisualStates.TryGetValue(stateKey, out mystate);
			}
			if (mystate != null)
			{
				// we do have a indicator for the current state
				SkinElement indicator = null;
				// An idle indicator is used only when not focused, and the main indicator is the
				// fallback.
				if (!Focused)
				{
					indicator = mystate.IdleIndicator();
				}
				if (indicator == null)
				{
					indicator = mystate.Indicator();
				}
				if (indicator != null)
				{
					indicator.Draw(g, indicatorBounds);
				}
			}

			// draw control text
			if (Text != "")
			{
				// focus handling? quick & dirty solution for particular case
				if (textVisible)
				{
					Font myfont = Font;
					if (Focused)
					{
						myfont = new Font(Font.Name, Font.Size, States.FocusedFontStyle);
					}
					using (SolidBrush brush = new SolidBrush(ForeColor)) { g.DrawString(Text, myfont, brush, x, y); }
					if (myfont != Font) { myfont.Dispose(); }
				}
				else
				{
					using (SolidBrush brush = new SolidBrush(StyleParser.Dim(ForeColor))) { g.DrawString(Text, Font, brush, x, y); }
				}
			}
			// draw overlay if neccessary
			if (overlayEnabled && (overlay != null))
			{
				overlay.Draw(g, ClientRectangle);
			}

			// dispose graphics
			g.Dispose();
		}
		#endregion

		#region OnPaintBackground
		/// <summary>
		/// Left empty because OnPaint covers the whole area with the cached bitmap.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// do nothing here
		}
		#endregion

		#region OnPaint
		protected override void OnPaint(PaintEventArgs e)
		{
			if (!shown) { return; } // nothing to do here

			BackgroundBitmap(true);

			// our target - a paint event using the true command
			e.Graphics.DrawImage(cachedBitmap, 0, 0);
			// cleaning up if neccessary
			if (!CacheBitmap)
			{
				cachedBitmap.Dispose();
				cachedBitmap = null;
			}
		}
		#endregion

		#region XMLPROPERTIES
		#region Arrangement
		public LayoutMode Arrangement
		{
			get { return arrangement; }
			set
			{
				arrangement = value;
				PositionElements();
			}
		}
		#endregion

		#region style
		public StateCollection States
		{
			get { return states; }
			set
			{
				// A null style is ignored, so the previous style stays in use.
				if (value == null) { return; } // shortcut
				states = value;
				CreateStyle();
			}
		}
		#endregion

		#region Text
		public override string Text
		{
			get { return text; }
			set
			{
				// Setting the same text is a no-op; a change measures it with the current Font
				// before layout.
				if (string.Compare(text, value) == 0) { return; }
				text = value;
				Graphics g = CreateGraphics();
				textSize = g.MeasureString(Text, Font);
				g.Dispose();
				PositionElements();
			}
		}
		#endregion

		#region TextVisible
		public bool TextVisible
		{
			get { return textVisible; }
			set
			{
				if (textVisible != value)
				{
					textVisible = value;
					BackgroundBitmap();
					Invalidate();
				}
			}
		}
		#endregion

		#region StyleHeight
		/// <summary>
		/// Controls whether the style's background image height overrides the control height.
		/// </summary>
		public bool StyleHeight
		{
			get { return styleHeight; }
			set
			{
				if (styleHeight != value)
				{
					styleHeight = value;
					PositionElements();
				}
			}
		}
		#endregion

		#region HorizontalMargin
		public int HorizontalMargin
		{
			get { return hMargin; }
			set
			{
				if (hMargin != value)
				{
					hMargin = value;
					PositionElements();
				}
			}
		}
		#endregion

		#region VerticalMargin
		public int VerticalMargin
		{
			get { return vMargin; }
			set
			{
				if (vMargin != value)
				{
					vMargin = value;
					PositionElements();
				}
			}
		}
		#endregion

		#region Shown
		public bool Shown
		{
			get { return shown; }
			set
			{
				if (shown != value)
				{
					shown = value;
					// Also changes Visible on the base control, and OnPaint skips drawing while
					// not shown.
					base.Visible = value;
					if (!suspended)
					{
						BackgroundBitmap();
						Invalidate();
					}
				}
			}
		}
		#endregion
		#endregion

		#region FUNCTIONS
		#region Update
		public void BeginUpdate()
		{
			suspended = true;
			SuspendLayout();
		}

		public void EndUpdate(bool performLayout)
		{
			suspended = false;
			ResumeLayout(performLayout);
			PositionElements();
		}

		public void FinishUpdate()
		{
			EndUpdate(false);
		}
		#endregion

		#region ChangeState
		public string StateKey
		{
			get { return stateKey; }
			set
			{
				if (value != stateKey)
				{
					stateKey = value;
					CreateStyle();
				}
			}
		}
		#endregion

		#region ChangeBind
		public void SetSource(ScriptContext _data, string _val)
		{
			// We presume we need a redraw if we have a new binding string
			bool redraw = (_data != bindSource || _val != bindValue);

			bindValue = _val;
			bindSource = _data;
			if (redraw)
			{
				RefreshState();
			}
		}

		// update data check updates the content via the data binding (if any)
		public void RefreshState()
		{
			// only if we have a source (bind) and a valid value
			if (bindValue != "" && bindSource != null)
			{
				// look up the style for the bound value
				States = (StateCollection)bindSource.Lookup(bindValue);
			}
		}
		#endregion

		#region TouchStateEvent
		public event EventHandler Activated
		{
			// Synchronized accessors lock on the instance while handlers are added or removed.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { activated += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { activated -= value; }
		}
		#endregion

		#region Overlay
		/// <summary>
		/// Does not redraw; the overlay appears on the next rebuild, for example after
		/// SetOverlayEnabled changes.
		/// </summary>
		public void SetOverlay(SkinElement value)
		{
			overlay = value;
		}
		#endregion

		#region OverlayVisible
		public void SetOverlayEnabled(bool value)
		{
			if (overlayEnabled != value)
			{
				overlayEnabled = value;
				BackgroundBitmap();
				Invalidate();
			}
		}
		#endregion

		#region SetPriority
		public void SetPriority(int value)
		{
		}
		#endregion

		#region Selected
		public bool Selected
		{
			get { return false; }
			set { }
		}
		#endregion

		#region RenderBitmap
		/// <summary>
		/// The caller owns the returned bitmap: when caching is off the control drops its
		/// reference, else the caller gets a copy of the cached one.
		/// </summary>
		public Bitmap RenderBitmap()
		{
			BackgroundBitmap(true);
			Bitmap mybitmap = cachedBitmap;
			if (!cacheBitmap)
			{
				cachedBitmap = null;
			}
			else
			{
				mybitmap = (Bitmap)cachedBitmap.Clone();
			}
			return mybitmap;
		}
		#endregion

		#region property  CacheBitmap
		public bool CacheBitmap
		{
			get { return cacheBitmap; }
			set { cacheBitmap = value; }
		}
		#endregion

		#endregion

		#region EVENT LISTENERS
		#region OnResize
		private void OnResize(object sender, EventArgs e)
		{
			PositionElements();
		}
		#endregion

		#region OnMouseDown
		private void OnMouseDown(object sender, MouseEventArgs e)
		{
			// Does not take focus inside a ScrollPanel parent, or while the text is hidden.
			if (textVisible && !Focused && !(Parent is ScrollPanel))
			{
				Focus();
			}
		}
		#endregion

		#region OnMouseUp
		private void OnMouseUp(object sender, MouseEventArgs e)
		{
			// Activation needs the release point inside the indicator bounds, given in client
			// coordinates.
			if (textVisible && indicatorBounds.Contains(new Point(e.X, e.Y)))
			{
				OnActivated();
			}
		}
		#endregion

		#region OnKeyPress
		private void OnKeyPress(object sender, KeyPressEventArgs e)
		{
			if (textVisible)
			{
				OnActivated();
			}
		}
		#endregion
		#endregion
	}

}
