/*
 * Reserves 34 bytes; the private long only anchors the layout.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 34)]
[UnsafeValueType]
internal struct NativeBlock34
{
  private long data;
}
