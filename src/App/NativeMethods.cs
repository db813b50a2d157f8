/*
 * Declares a P/Invoke binding to AlphaBlend in coredll.dll, which blends a source device-context
 * rectangle onto a destination one using a BlendFunction.
 */
using System;
using System.Runtime.InteropServices;

namespace App
{
    public class NativeMethods
    {
        #region Bitmaps

        [DllImport("coredll.dll", EntryPoint = "AlphaBlend")]
        public static extern int AlphaBlend(IntPtr hdcDest, int xDest, int yDest, int widthDest, int heightDest, IntPtr hdcSource,
            int xSrc, int ySrc, int widthSrc, int heightSrc, BlendFunction blendFunction);

        #endregion

    }
}
