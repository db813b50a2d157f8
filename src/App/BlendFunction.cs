using System.Runtime.InteropServices;

namespace App
{
    /// <summary>
    /// The BLENDFUNCTION that AlphaBlend takes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct BlendFunction
    {
        public byte BlendOp;
        public byte BlendFlags;
        public byte SourceConstantAlpha;
        public byte AlphaFormat;
    }
}
