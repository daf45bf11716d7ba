/*
 * Reserves 31 bytes; the private long only anchors the layout.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 31)]
[UnsafeValueType]
internal struct NativeBlock31
{
  private long data;
}
