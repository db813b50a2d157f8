using System.Drawing.Imaging;

namespace App
{
  // Image format
  public enum NativeFlags
  {
    Bit16 = (int)PixelFormat.Indexed,
    Bit17 = (int)PixelFormat.Gdi,
    Bit18 = (int)PixelFormat.Alpha,
    Bit19 = (int)PixelFormat.PAlpha,
    LeftButton = (int)PixelFormat.Extended,
    Bit21 = (int)PixelFormat.Canonical,
    None = (int)PixelFormat.Undefined,
    Default = (int)PixelFormat.DontCare,
    Code196865 = (int)PixelFormat.Format1bppIndexed,
    Code197634 = (int)PixelFormat.Format4bppIndexed,
    Code198659 = (int)PixelFormat.Format8bppIndexed,
    Code135173 = (int)PixelFormat.Format16bppRgb555,
    Code135174 = (int)PixelFormat.Format16bppRgb565,
    Code397319 = (int)PixelFormat.Format16bppArgb1555,
    Code137224 = (int)PixelFormat.Format24bppRgb,
    Code139273 = (int)PixelFormat.Format32bppRgb,
    Code2498570 = (int)PixelFormat.Format32bppArgb,
    Code925707 = (int)PixelFormat.Format32bppPArgb,
    Code1060876 = (int)PixelFormat.Format48bppRgb,
    Code3424269 = (int)PixelFormat.Format64bppArgb,
    Code1851406 = (int)PixelFormat.Format64bppPArgb,
    Fifteen = (int)PixelFormat.Max,
  };
}
