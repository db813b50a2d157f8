/*
 * Enumeration that repeats System.Drawing.Imaging.PixelFormat member for member with the same
 * names and values, so a cast in either direction keeps the meaning.
 */
using System.Drawing.Imaging;

namespace App
{
  // Image format
  public enum NativeFlags
  {
    /// <summary>
    /// Indexed through Canonical are single flag bits that the Format members combine, for example
    /// Format32bppArgb includes Alpha, so test them with a bitwise AND.
    /// </summary>
    Indexed = (int)PixelFormat.Indexed,
    Gdi = (int)PixelFormat.Gdi,
    Alpha = (int)PixelFormat.Alpha,
    PAlpha = (int)PixelFormat.PAlpha,
    Extended = (int)PixelFormat.Extended,
    Canonical = (int)PixelFormat.Canonical,
    /// <summary>
    /// Undefined and DontCare share the value 0, so ToString on 0 may give either name.
    /// </summary>
    Undefined = (int)PixelFormat.Undefined,
    DontCare = (int)PixelFormat.DontCare,
    Format1bppIndexed = (int)PixelFormat.Format1bppIndexed,
    Format4bppIndexed = (int)PixelFormat.Format4bppIndexed,
    Format8bppIndexed = (int)PixelFormat.Format8bppIndexed,
    Format16bppRgb555 = (int)PixelFormat.Format16bppRgb555,
    Format16bppRgb565 = (int)PixelFormat.Format16bppRgb565,
    Format16bppArgb1555 = (int)PixelFormat.Format16bppArgb1555,
    Format24bppRgb = (int)PixelFormat.Format24bppRgb,
    Format32bppRgb = (int)PixelFormat.Format32bppRgb,
    Format32bppArgb = (int)PixelFormat.Format32bppArgb,
    Format32bppPArgb = (int)PixelFormat.Format32bppPArgb,
    Format48bppRgb = (int)PixelFormat.Format48bppRgb,
    Format64bppArgb = (int)PixelFormat.Format64bppArgb,
    Format64bppPArgb = (int)PixelFormat.Format64bppPArgb,
    Max = (int)PixelFormat.Max,
  };
}
