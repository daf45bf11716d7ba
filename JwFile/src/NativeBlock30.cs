/*
 * Reserves 30 bytes; the private long only anchors the layout.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 30)]
[UnsafeValueType]
internal struct NativeBlock30
{
  private long data;
}
