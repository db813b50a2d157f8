/*
 * Holds the settings for the tab bar: paths of four arrow images plus the caption font name, size
 * and two styles, on top of the inherited theme colours and fonts. ReadAttributes fills them from
 * XML attributes and preloads each image into ImageCache. The getters resolve a path through
 * ImageCache at call time and give null on failure. Clone copies the settings, image paths rather
 * than images included.
 */
using System;
using System.Drawing;
using System.Xml;

namespace App
{
  public class TabStyle : Theme, IStyle
  {
    /// <summary>
    /// Paths are the skin folder joined with the attribute value; the getters below look
    /// them up in ImageCache.
    /// </summary>
    internal string LeftImagePath;
    /// <summary>
    /// Images shown in place of the left or right arrow while that arrow is held down.
    /// </summary>
    internal string LeftInvImagePath;
    internal string RightImagePath;
    internal string RightInvImagePath;

    // Font
    public string CaptionFontName = "Tahoma";
    /// <summary>
    /// Point size of the caption font; a non-numeric captionfontsize keeps the current value.
    /// </summary>
    public int CaptionFontSize = 9;
    public FontStyle CaptionFontStyle = FontStyle.Regular;
    /// <summary>
    /// Used for the caption while the bar has focus; CaptionFontStyle is used otherwise.
    /// </summary>
    public FontStyle CaptionFocusFontStyle = FontStyle.Underline;

    /// <summary>
    /// Let the base class read first, then go back to the element so the loop sees every attribute.
    /// Names are lowercased, so matching ignores case.
    /// </summary>
    public override bool ReadAttributes(XmlReader reader, string basedir)
    {
      base.ReadAttributes(reader, basedir);
      reader.MoveToElement();
      while (reader.MoveToNextAttribute())
      {
        if ((reader.Name.ToLower().CompareTo("left") == 0) && (!string.IsNullOrEmpty(reader.Value)))
        {
          if (reader.Value != "")
            LeftImagePath = basedir + reader.Value;
          // Preload so the getters find the image in ImageCache. An empty value fails the
          // condition, falls through to branches that cannot match, and is ignored.
          ImageCache.Load(LeftImagePath);
        } else
        if ((reader.Name.ToLower().CompareTo("leftinv") == 0) && (!string.IsNullOrEmpty(reader.Value)))
        {
          if (reader.Value != "")
            LeftInvImagePath = basedir + reader.Value;
          ImageCache.Load(LeftInvImagePath);
        }
        else
        if ((reader.Name.ToLower().CompareTo("right") == 0) && (!string.IsNullOrEmpty(reader.Value)))
        {
          if (reader.Value != "")
            RightImagePath = basedir + reader.Value;
          ImageCache.Load(RightImagePath);
        }
        else
        if ((reader.Name.ToLower().CompareTo("rightinv") == 0) && (!string.IsNullOrEmpty(reader.Value)))
        {
          if (reader.Value != "")
            RightInvImagePath = basedir + reader.Value;
          ImageCache.Load(RightInvImagePath);
        } else
        // Caption Font Parameter
        if (reader.Name.ToLower().CompareTo("captionfontsize") == 0)
        {
          try
          {
            // A failed conversion is swallowed, keeping 9 or any earlier value.
            CaptionFontSize = System.Convert.ToInt32(reader.Value);
          }
          catch
          {
          }
        }
        else if (reader.Name.ToLower().CompareTo("captionfontname") == 0)
        {
          try
          {
            CaptionFontName = reader.Value;
          }
          catch
          {
          }
        }
        else if (reader.Name.ToLower().CompareTo("captionfontstyle") == 0) // non focused style
        {
          try
          {
            // StyleParser decides which words are accepted; anything it rejects by throwing keeps
            // the current style.
            CaptionFontStyle = StyleParser.ParseFontStyle(reader.Value);
          }
          catch
          {
          }
        }
        else if (reader.Name.ToLower().CompareTo("captionfocusfontstyle") == 0) // focused style
        {
          try
          {
            CaptionFocusFontStyle = StyleParser.ParseFontStyle(reader.Value);
          }
          catch
          {
          }
        }
      }
      return true;
    }

    /// <summary>
    /// Null when no path was set or ImageCache.Get throws for it; TouchTabBar then sizes the arrow
    /// from the bar height and draws a text arrow.
    /// </summary>
    public SkinElement GetLeftImage() // left widget
    {
      try
      {
        return ImageCache.Get(LeftImagePath);
      }
      catch
      {
      }
      return null;
    }

    /// <summary>
    /// Null under the same conditions as GetLeftImage.
    /// </summary>
    public SkinElement GetLeftInvImage() // left inverse widget
    {
      try
      {
        return ImageCache.Get(LeftInvImagePath);
      }
      catch
      {
      }
      return null;
    }

    public SkinElement GetRightImage() // right widget
    {
      try
      {
        return ImageCache.Get(RightImagePath);
      }
      catch
      {
      }
      return null;
    }

    public SkinElement GetRightInvImage() // right inverse widget
    {
      try
      {
        return ImageCache.Get(RightInvImagePath);
      }
      catch
      {
      }
      return null;
    }

    // Clone this
    public TabStyle Clone()
    {
      // The clone gets the same path strings, so it resolves the same ImageCache entries. The
      // inherited settings listed below and the caption font settings are copied too.
      TabStyle clone = new TabStyle();
      clone.Identifier = Identifier;
      clone.LeftImagePath = LeftImagePath;
      clone.LeftInvImagePath = LeftInvImagePath;
      clone.RightImagePath = RightImagePath;
      clone.RightInvImagePath = RightInvImagePath;

      clone.BackgroundColor = BackgroundColor;
      clone.ForeColor = ForeColor;
      clone.ImageFilter = ImageFilter;
      clone.FontFamily = FontFamily;
      clone.FontSize = FontSize;
      clone.NormalFontStyle = NormalFontStyle;

      clone.CaptionFontName = CaptionFontName;
      clone.CaptionFontSize = CaptionFontSize;
      clone.CaptionFontStyle = CaptionFontStyle;
      clone.CaptionFocusFontStyle = CaptionFocusFontStyle;
      return clone;
    }
  }; // TabStyle
}
