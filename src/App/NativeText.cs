/*
 * Measures wrapped text for layout; MeasureString goes through the managed Graphics.MeasureString,
 * while the DrawText and SelectObject imports and NativeRect declare the native counterparts.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace App
{
    internal static class NativeText
    {
        private static int DT_CALCRECT = 1024;
        private static int DT_WORDBREAK = 16;

        /// <summary>
        /// Fields are in Left, Top, Right, Bottom order, the Win32 RECT layout, as DrawText takes
        /// the struct by ref.
        /// </summary>
        private struct NativeRect
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
            public NativeRect(Rectangle margin)
            {
                this.Left = margin.Left;
                this.Top = margin.Top;
                this.Bottom = margin.Bottom;
                this.Right = margin.Right;
            }
        }

        [DllImport("coredll.dll", EntryPoint = "SelectObject")]
        static extern IntPtr SelectObject(IntPtr hDC, IntPtr hObject);
        [DllImport("coredll.dll", EntryPoint = "DrawText")]
        static extern int DrawText(IntPtr hdc, String text, int nCount, ref NativeRect lpRect, int flags);

        /// <summary>
        /// The size of the text wrapped to the rectangle's width.
        /// </summary>
        public static SizeF MeasureString(Graphics g, string text, Font font, Rectangle rect)
        {
            // Only rect.Width is used, as the wrap width; the rectangle's height and position are
            // ignored.
            return g.MeasureString(text, font, rect.Width);
        }
    }
}
