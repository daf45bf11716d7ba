/*
 * Reserves 47 bytes; the private long only anchors the layout.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 47)]
[UnsafeValueType]
internal struct NativeBlock47
{
  private long data;
}
