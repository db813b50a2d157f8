/*
 * Sequential struct of nine uints, then two doubles and a uint; default packing aligns the doubles
 * to eight bytes, adding padding after Extra.
 */
using System;
using System.Runtime.InteropServices;

namespace App
{
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
  public struct NativeLayoutInfo
  {
    public uint Length;
    public uint Flags;
    public uint Width;
    public uint Height;
    public NativeFlags Style;
    public uint Offset;
    public uint Count;
    public uint Spacing;
    public uint Extra;
    public double ScaleX;
    public double ScaleY;
    public uint Reserved;
  }
}
