using System;
using System.Drawing;

namespace App
{
    internal static class StyleParser
    {
        /// <summary>
        /// Parses "bold", "italic", "underline", "strikeout" or "regular", comma-separated and in
        /// any case; an unknown word throws.
        /// </summary>
        public static FontStyle ParseFontStyle(string value)
        {
            return (FontStyle)Enum.Parse(typeof(FontStyle), value, true);
        }

        /// <summary>
        /// The colour for inactive text: the same colour at half brightness.
        /// </summary>
        public static Color Dim(Color color)
        {
            return Color.FromArgb(color.A, color.R / 2, color.G / 2, color.B / 2);
        }
    }
}
