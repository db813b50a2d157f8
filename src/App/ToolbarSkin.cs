/*
 * Extends Theme with optional left and right edge images and a table of per-item styles read from
 * XML. The table is keyed by lower-cased item name, matching the ItemName.ToLower() lookups made
 * by SmoothListbox.
 */
using System;
using System.Collections.Generic;
using System.Xml;
namespace App
{
  public class ToolbarSkin : Theme, IStyle
  {
    internal string leftSkinName;
    internal string rightSkinName;
    public Dictionary<string, ItemStyle> ToolItems = new Dictionary<string, ItemStyle>();


    #region Properties

    /// <summary>
    /// Returns null instead of passing on any exception from the image cache.
    /// </summary>
    public SkinElement LeftSkin
    {
      get
      {
        try
        {
          return ImageCache.Get(this.leftSkinName);
        }
        catch { }
        return null;
      }
    }

    public SkinElement RightSkin
    {
      get
      {
        try
        {
          return ImageCache.Get(this.rightSkinName);
        }
        catch { }
        return null;
      }
    }
    #endregion

    #region ReadXml
    /// <summary>
    /// After the base attributes, reads the left and right paths relative to basedir and preloads
    /// them, then reads toolitem_ child elements until the first end element. Example:
    /// toolitem_Save yields the key "save".
    /// </summary>
    public override bool ReadXml(System.Xml.XmlReader reader, String basedir)
    {
      base.ReadXml(reader, basedir);
      reader.MoveToElement();
      while (reader.MoveToNextAttribute())
      {
        if (reader.Name.ToLower().CompareTo("left") == 0 && !String.IsNullOrEmpty(reader.Value))
        {
          this.leftSkinName = basedir + reader.Value;
          ImageCache.Load(leftSkinName);
        }
        else if (reader.Name.ToLower().CompareTo("right") == 0 && !String.IsNullOrEmpty(reader.Value))
        {
          this.rightSkinName = basedir + reader.Value;
          ImageCache.Load(rightSkinName);
        }
      }

      while (reader.Read())
      {
        
        if (reader.NodeType == XmlNodeType.Element && reader.Name.ToLower().StartsWith("toolitem_"))
        {
          string itemName = reader.Name.ToLower().Substring(9);
          // Dictionary.Add throws ArgumentException on a repeated item name.
          ToolItems.Add(itemName, new ItemStyle());
          ToolItems[itemName].SetPriority(GetPriority());

          this.ToolItems[itemName].ReadXml(reader, basedir);
          // An item without its own background inherits the skin's.
          if (this.ToolItems[itemName].BackgroundColor == System.Drawing.Color.Transparent)
            this.ToolItems[itemName].BackgroundColor = this.BackgroundColor;
        }
        if (reader.NodeType == XmlNodeType.EndElement)
          return true;
      }
      
      return true;
    }
    #endregion
  }
}
