/*
 * Reserves 33 bytes; the private long only anchors the layout.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 33)]
internal struct NativeBlock33
{
  private long data;
}
