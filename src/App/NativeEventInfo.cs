/*
 * Sequential struct for a native event record: id, time, code, flags, two pointer-sized
 * parameters.
 */
using System;
using System.Runtime.InteropServices;

namespace App
{
  [StructLayout(LayoutKind.Sequential)]
  public struct NativeEventInfo
  {
    public uint Id;
    public uint Time;
    public int Code;
    public NativeFlags Flags;
    public IntPtr FirstParam;
    public IntPtr SecondParam;
  }
}
