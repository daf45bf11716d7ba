/*
 * Reserves 36 bytes of native storage behind one private long.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 36)]
internal struct NativeBlock36
{
  private long data;
}
