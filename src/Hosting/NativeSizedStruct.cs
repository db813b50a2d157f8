/*
 * Sequential class whose constructor writes its own marshalled size into StructSize, 36 bytes for
 * nine uint fields.
 */
using System.Runtime.InteropServices;

namespace Hosting
{
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)] 
  public class NativeSizedStruct
  {
    public uint StructSize;
    public uint WindowLeft;
    public uint WindowTop;
    public uint WindowRight;
    public uint WindowBottom;
    public uint ClientLeft;
    public uint ClientTop;
    public uint ClientRight;
    public uint ClientBottom;

    public NativeSizedStruct()
    {
      StructSize = (uint)Marshal.SizeOf(typeof(NativeSizedStruct));
    }
  };
}
