/*
 * Holds skin data: ScriptContext stores a named skin's metadata, an object cache, a table of skin
 * elements and a default Theme, and parses its file on construction; Theme carries colors, font,
 * margin and a background image read from XML attributes, which subclasses extend by overriding
 * ReadXml.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Xml;

namespace App
{
    public partial class ScriptContext
    {
        
        public string Title;
        public string Description;
        public string Author;
        public string Version;
        private string path;
        private string fileName;
        private string name;
        private string style;
        private Dictionary<string, object> cache = new Dictionary<string, object>();
        private Dictionary<string, SkinElement> reference = new Dictionary<string, SkinElement>();
        private Dictionary<string, Type> controlTypes;
        
        public Theme Style = new Theme();
        public string Prefix = "";

        public ScriptContext(string name, string path, string style, Dictionary<string, Type> controlTypes)
        {
            this.name = name;
            this.controlTypes = controlTypes;
            // ToLower throws NullReferenceException for a null style; the stored value is
            // lowercase, e.g. "Dark" becomes "dark".
            this.style = style.ToLower();
            // Parse runs last, after name, controlTypes and style are assigned.
            Parse(path);
        }
    }


    public class Theme : IXmlConfigurable
    {
        internal string Identifier;
        /// <summary>
        /// Defaults are a transparent background, white text and 9-point Tahoma, unless attributes
        /// override them.
        /// </summary>
        public Color BackgroundColor = Color.Transparent;
        public Color ForeColor = Color.White;
        public ImageAttributes ImageFilter = new ImageAttributes();
        public string FontFamily = "Tahoma";
        public FontStyle NormalFontStyle;
        public FontStyle FocusedFontStyle;
        public int FontSize = 9;
        public int Margin;
        public bool ShowCaption = true;
        protected ScriptContext Owner;
        /// <summary>
        /// Stays 0 unless a subclass sets it; GetPriority returns it.
        /// </summary>
        protected int priority;
        private string backgroundPath;

        public Theme()
        {
        }

        /// <summary>
        /// Reads the element's attributes and leaves the reader on the element, so a subclass can
        /// read its children after it.
        /// </summary>
        public virtual bool ReadXml(XmlReader reader, string basedir)
        {
            return ReadAttributes(reader, basedir);
        }

        public virtual bool ReadAttributes(XmlReader reader, string basedir)
        {
            while (reader.MoveToNextAttribute())
            {
                // A value that does not parse leaves the default.
                try
                {
                    // Names match case-insensitively, e.g. "BackColor" and "backcolor"; unknown
                    // attributes are skipped.
                    switch (reader.Name.ToLower())
                    {
                        case "id": Identifier = reader.Value; break;
                        // FromHtml takes forms like "#FF8000" or a named color such as "Red".
                        case "backcolor": BackgroundColor = ColorTranslator.FromHtml(reader.Value); break;
                        case "forecolor": ForeColor = ColorTranslator.FromHtml(reader.Value); break;
                        case "font": FontFamily = reader.Value; break;
                        case "fontsize": FontSize = Convert.ToInt32(reader.Value); break;
                        case "fontstyle": NormalFontStyle = StyleParser.ParseFontStyle(reader.Value); break;
                        case "focusfontstyle": FocusedFontStyle = StyleParser.ParseFontStyle(reader.Value); break;
                        case "margin": Margin = Convert.ToInt32(reader.Value); break;
                        // Convert.ToBoolean accepts "true" or "false" in any case; "1" throws
                        // FormatException and ShowCaption stays as it was.
                        case "showcaption": ShowCaption = Convert.ToBoolean(reader.Value); break;
                        case "background":
                            // basedir is joined with no separator, so it must end in one: "skins/"
                            // + "bg.png" gives "skins/bg.png". The image is loaded into ImageCache
                            // now, and GetBackground later fetches it by the same path.
                            backgroundPath = basedir + reader.Value;
                            ImageCache.Load(backgroundPath);
                            break;
                    }
                }
                catch
                {
                }
            }
            // Without this the reader would stay on the last attribute.
            reader.MoveToElement();
            // Always true, even when every attribute failed to parse.
            return true;
        }

        public int GetPriority()
        {
            return priority;
        }

        /// <summary>
        /// The background image, or null when the style has none or it cannot be loaded.
        /// </summary>
        public SkinElement GetBackground()
        {
            return Image(backgroundPath);
        }

        // A missing or unloadable image yields null.
        protected static SkinElement Image(string path)
        {
            try
            {
                // Any exception from ImageCache.Get is swallowed and turned into null below.
                return ImageCache.Get(path);
            }
            catch
            {
            }
            return null;
        }
    }
}
