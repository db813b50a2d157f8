/*
 * Reads a theme's visual-state styles from XML. After the base theme settings are read, each child
 * element named state_<key> (any case) becomes an ItemStyle stored in VisualStates under the
 * lowercased key. A nested style with a transparent background takes this collection's colour.
 * Reading stops at the first end element the loop meets.
 */
using System.Collections.Generic;
using System.Xml;

namespace App
{
    public class StateCollection : Theme, IStyle // style implementation
    {
        public override bool ReadXml(XmlReader r, string basedir)
        {
            base.ReadXml(r, basedir);

            while (r.Read())
            {
                if (r.NodeType == XmlNodeType.Element && r.Name.ToLower().StartsWith("state_"))
                {
                    // Substring(6) drops the six-character prefix, so "State_Pressed" gives the
                    // key "pressed".
                    string state = r.Name.ToLower().Substring(6);
                    // Add throws if the same key appears twice.
                    VisualStates.Add(state, new ItemStyle());
                    VisualStates[state].SetPriority(GetPriority());
                    VisualStates[state].ReadXml(r, basedir); // its a style element style->state->title->other
                    if (VisualStates[state].BackgroundColor == System.Drawing.Color.Transparent)
                    {
                        VisualStates[state].BackgroundColor = BackgroundColor; // if they're transparent, then give teh nested things the color of the parent
                    }
                }
                if (r.NodeType == XmlNodeType.EndElement)
                {
                    return true;
                }
            }
            return true;
        }
        #region STATES member
        public Dictionary<string, ItemStyle> VisualStates = new Dictionary<string, ItemStyle>();
        #endregion
    }
}
