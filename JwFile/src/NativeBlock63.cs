/*
 * Reserves 63 bytes; the private long only anchors the layout.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 63)]
internal struct NativeBlock63
{
  private long data;
}
