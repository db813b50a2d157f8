/*
 * Renders a vertical scroll bar as a bitmap from skin images. It uses a background of a top cap, a
 * tiled flow image and a bottom cap, and an indicator built the same way, with its height and
 * position scaled from total, visible and position counts. Each part is cached in a private
 * buffer, rebuilt only when its inputs change, and RenderScrollBar composites both into a new
 * bitmap. Without flow images the parts fall back to plain black and white strips Width pixels
 * wide. ReadAttributes fills the image and size fields from XML attributes.
 */
using System;
using System.Drawing;
using System.Xml;

namespace App
{
  public class ScrollBarSkin : Theme, IStyle
  {
    // 3 part scroll background
    public Bitmap TopBackground;
    public Bitmap BottomBackground;
    /// <summary>
    /// Tiled between the caps, and its width sets the bar width; when null the background becomes a
    /// plain black strip.
    /// </summary>
    public Bitmap FlowBackground;

    // 3 part indicator
    public Bitmap TopIndicator;
    public Bitmap BottomIndicator;
    /// <summary>
    /// Tiled between the indicator caps; when null the indicator becomes a plain white bar.
    /// </summary>
    public Bitmap FlowIndicator;

    /// <summary>
    /// Read through ImageCache from the selector attribute rather than loaded as a Bitmap.
    /// </summary>
    public SkinElement Selector;

    public int Padding;

    /// <summary>
    /// Output of BuildBackground, keyed only by height, so replacing a background image later does
    /// not refresh it until the height changes.
    /// </summary>
    private Bitmap backgroundBuffer;
    private Bitmap indicatorBuffer;
    /// <summary>
    /// The last BuildIndicator arguments, kept as the cache key for indicatorBuffer.
    /// </summary>
    private int lastTotal;
    private int lastVisible;
    private int lastHeight;

    /// <summary>
    /// Strip width used only when no flow image is present; the width attribute can change it.
    /// </summary>
    public int Width = 10;

    // create or resize background buffer
    void BuildBackground(int height)
    {
      // Cache hit: the background depends on nothing but the height.
      if (backgroundBuffer != null && backgroundBuffer.Height == height)
        return;

      // Release the old buffer's GDI+ memory before building a replacement.
      if (backgroundBuffer != null)
      {
        backgroundBuffer.Dispose();
        backgroundBuffer = null;
      }
      if (FlowBackground != null)
      {
        backgroundBuffer = new Bitmap(FlowBackground.Width, height);

        // y is what remains for tiles after the caps, and ytop is where tiling starts. Example:
        // height 100 with 10-pixel caps gives y 80 and ytop 10.
        int y = height;
        int ytop = 0;
        if (TopBackground != null)
        {
          y -= TopBackground.Height;
          ytop = TopBackground.Height;
        }

        if (BottomBackground != null)
        {
          y -= BottomBackground.Height;
        }

        Graphics graph = Graphics.FromImage(backgroundBuffer);
        if (TopBackground != null)
        {
          graph.DrawImage(TopBackground, 0, 0);
        }

        // Only whole tiles are drawn: y 80 and a 15-pixel flow image give 5 tiles, rows 10 to 84,
        // with the bottom cap at 90.
        int count = y / FlowBackground.Height;
        for (int i = 0; i < count; i++)
        {
          graph.DrawImage(FlowBackground, 0, ytop + i * FlowBackground.Height);
        }

        if (BottomBackground != null)
        {
          graph.DrawImage(BottomBackground, 0, height - BottomBackground.Height);
        }

        graph.Dispose();
        return;
      }

      // No flow image, so both caps are ignored and a solid black strip Width pixels wide is used.
      backgroundBuffer = new Bitmap(Width, height);
      Graphics g = Graphics.FromImage(backgroundBuffer);
      g.FillRectangle(Brushes.Black, 0, 0,
        backgroundBuffer.Width, backgroundBuffer.Height);
      g.Dispose();
    }

    // create or resize indicator buffer
    void BuildIndicator(int height, int total, int visible)
    {
      // No content means no indicator; RenderScrollBar then shows the background alone, and this
      // also keeps it from dividing by total.
      if (total < 1)
      {
        if (indicatorBuffer != null)
          indicatorBuffer.Dispose();
        indicatorBuffer = null;
        return;
      }

      // The cache key is height, total and visible.
      if (indicatorBuffer != null && lastTotal == total && lastVisible == visible && lastHeight == height)
        return;

      if (indicatorBuffer != null)
      {
        indicatorBuffer.Dispose();
        indicatorBuffer = null;
      }
      // Indicator height is proportional to the visible share, at least one pixel. Example:
      // height 200, total 50, visible 10 gives 40.
      int indicatorHeight = Math.Max(1, Convert.ToInt32(Convert.ToDouble(height) / Convert.ToDouble(total) * visible));
      // visible above total gives an indicator taller than the bar (height 200, total 10, visible
      // 20 gives 400), which RenderScrollBar pins to the top.
      lastTotal = total;
      lastVisible = visible;
      lastHeight = height;

      if (FlowIndicator != null)
      {
        // fill middle
        indicatorBuffer = new Bitmap(FlowIndicator.Width, indicatorHeight);

        // Same cap-and-tile layout as the background, sized to indicatorHeight: with 40 and
        // 8-pixel caps, 24 rows from y 8 are left for flow tiles.
        int y = indicatorHeight;
        int ytop = 0;
        if (TopIndicator != null) // up part
        {
          y -= TopIndicator.Height;
          ytop = TopIndicator.Height;
        }

        if (BottomIndicator != null) // down part
        {
          y -= BottomIndicator.Height;
        }

        Graphics graph = Graphics.FromImage(indicatorBuffer);
        if (TopIndicator != null)
        {
          graph.DrawImage(TopIndicator, 0, 0);
        }

        int count = y / FlowIndicator.Height;
        for (int j = 0; j < count; j++)
        {
          graph.DrawImage(FlowIndicator, 0, ytop + j * FlowIndicator.Height);
        }

        if (BottomIndicator != null)
        {
          graph.DrawImage(BottomIndicator, 0, indicatorHeight - BottomIndicator.Height);
        }

        graph.Dispose();
        return;
      }

      // Without a flow image the indicator is a white bar Width pixels wide, which RenderScrollBar
      // centres on the background.
      indicatorBuffer = new Bitmap(Width, indicatorHeight);
      Graphics g = Graphics.FromImage(indicatorBuffer);
      g.FillRectangle(Brushes.White, 0, 0,
        indicatorBuffer.Width, indicatorBuffer.Height);
      g.Dispose();
    }

    // Do final covering
    public Bitmap RenderScrollBar(int height, int total, int visible, int position)
    {
      // Refresh both cached strips; each is rebuilt only when its key changed.
      BuildBackground(height);
      BuildIndicator(height, total, visible);

      // A new bitmap is made on every call and is not kept here, so the caller holds the only
      // reference and must dispose it.
      Bitmap result = new Bitmap(backgroundBuffer.Width, backgroundBuffer.Height);
      Graphics graph = Graphics.FromImage(result);
      graph.DrawImage(backgroundBuffer, 0, 0);

      if (indicatorBuffer != null)
      {
        // Centre horizontally: a 12-pixel background and an 8-pixel indicator give left 2.
        int left = (backgroundBuffer.Width - indicatorBuffer.Width) / 2;
        // position is scaled like the indicator height: height 200, total 50, position 45 give
        // 180. total is at least 1 here, because otherwise BuildIndicator left no buffer.
        int top = Convert.ToInt32(Convert.ToDouble(backgroundBuffer.Height) / Convert.ToDouble(total) * position);

        // Keep the indicator inside: 180 plus a 40-pixel indicator passes 200, so top becomes 160.
        if (top + indicatorBuffer.Height > backgroundBuffer.Height)
          top = backgroundBuffer.Height - indicatorBuffer.Height;

        // Checked after the bottom clamp, so an indicator taller than the bar, or a negative
        // position, ends up at the top.
        if (top < 0)
          top = 0;

        graph.DrawImage(indicatorBuffer, left, top);
      }

      graph.Dispose();
      return result;
    }

    // Get Image width
    public int GetWidth()
    {
      // Same width BuildBackground gives the background buffer, so callers can size the bar before
      // rendering.
      if (FlowBackground != null) return FlowBackground.Width;
      return Width;
    }

    #region VBD parser

    /// <summary>
    /// Let the base class read its attributes, go back to the element node, then walk every
    /// attribute again for this class's names.
    /// </summary>
    public override bool ReadAttributes(XmlReader reader, string basedir)
    {
      base.ReadAttributes(reader, basedir);
      reader.MoveToElement();
      while (reader.MoveToNextAttribute())
      {
        // Names must match exactly, with no lowercasing. A value that fails to convert or to load
        // leaves the field as it was.
        if (reader.Name.CompareTo("padding") == 0)
        {
          try
          {
            Padding = System.Convert.ToInt32(reader.Value);
          }
          catch
          {
          }
        }
        else
        if (reader.Name.CompareTo("width") == 0)
        {
          try
          {
            Width = System.Convert.ToInt32(reader.Value);
          }
          catch
          {
          }
        }
        else
        if (reader.Name.CompareTo("scrollbkgtop") == 0)
        {
          try
          {
            // The path is basedir and the value joined by plain concatenation, with no separator
            // added.
            TopBackground = new Bitmap(basedir + reader.Value);
          }
          catch
          {
          }
        }
        else
        if (reader.Name.CompareTo("scrollbkgbottom") == 0)
        {
          try
          {
            BottomBackground = new Bitmap(basedir + reader.Value);
          }
          catch
          {
          }
        }
        else
        if (reader.Name.CompareTo("scrollbkgflow") == 0)
        {
          try
          {
            FlowBackground = new Bitmap(basedir + reader.Value);
          }
          catch
          {
          }
        }
        else
        if (reader.Name.CompareTo("scrollindtop") == 0)
        {
          try
          {
            TopIndicator = new Bitmap(basedir + reader.Value);
          }
          catch
          {
          }
        }
        else
        if (reader.Name.CompareTo("scrollindbottom") == 0 && (!string.IsNullOrEmpty(reader.Value)))
        {
          // In these last three branches an empty value fails the condition and falls through to
          // branches that cannot match, so it is ignored.
          try
          {
            BottomIndicator = new Bitmap(basedir + reader.Value);
          }
          catch
          {
          }
        }
        else
        if (reader.Name.CompareTo("scrollindflow") == 0 && (!string.IsNullOrEmpty(reader.Value)))
        {
          try
          {
            FlowIndicator = new Bitmap(basedir + reader.Value);
          }
          catch
          {
          }
        }
        else
        if (reader.Name.CompareTo("selector") == 0 && (!string.IsNullOrEmpty(reader.Value)))
        {
          try
          {
            Selector = ImageCache.Get(basedir + reader.Value);
          }
          catch
          {
          }
        }
      }
      // Reports success however many attributes failed.
      return true;
    }
    #endregion VBD parser
  } // ScrollBarSkin
}
