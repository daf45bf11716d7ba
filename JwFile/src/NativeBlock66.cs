/*
 * Reserves 66 bytes; the private long only anchors the layout.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
[StructLayout(LayoutKind.Sequential, Size = 66)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBlock66
{
  private long data;
}
