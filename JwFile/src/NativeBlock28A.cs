/*
 * Reserves 28 bytes; the private long only anchors the layout.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 28)]
[UnsafeValueType]
internal struct NativeBlock28A
{
  private long data;
}
