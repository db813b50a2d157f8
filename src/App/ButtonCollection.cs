/*
 * Reads a theme's button styles from XML. After the base theme settings are read, each child
 * element named button_<key> (any case) becomes an ItemStyle stored in Buttons under the
 * lowercased key. A nested style with a transparent background takes this collection's colour.
 * Reading stops at the first end element the loop meets.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Drawing;

namespace App
{
    public class ButtonCollection : Theme, IStyle
    {
        public override bool ReadXml(XmlReader r, string basedir)
        {
            base.ReadXml(r, basedir);

            while (r.Read())
            {
                if (r.NodeType == XmlNodeType.Element && r.Name.ToLower().StartsWith("button_"))
                {
                    // Substring(7) drops the seven-character prefix, so "Button_OK" gives the key
                    // "ok".
                    string button = r.Name.ToLower().Substring(7);
                    // Add throws if the same key appears twice.
                    Buttons.Add(button, new ItemStyle());
                    Buttons[button].SetPriority(GetPriority());
                    Buttons[button].ReadXml(r, basedir); // its a style element style->state->title->other
                    if (Buttons[button].BackgroundColor == System.Drawing.Color.Transparent)
                    {
                        Buttons[button].BackgroundColor = BackgroundColor; // if they're transparent, then give teh nested things the color of the parent
                    }
                }
                if (r.NodeType == XmlNodeType.EndElement)
                {
                    return true;
                }
            }
            return true;
        }
        #region BUTTONS_MEMBER
        public Dictionary<string, ItemStyle> Buttons = new Dictionary<string, ItemStyle>();
        #endregion


    }
}
