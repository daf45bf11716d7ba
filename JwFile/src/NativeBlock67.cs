/*
 * Reserves 67 bytes; the private long only anchors the layout.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 67)]
[UnsafeValueType]
internal struct NativeBlock67
{
  private long data;
}
