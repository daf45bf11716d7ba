/*
 * Reserves 62 bytes; the private long only anchors the layout.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 62)]
[UnsafeValueType]
internal struct NativeBlock62
{
  private long data;
}
