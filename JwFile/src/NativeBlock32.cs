/*
 * Reserves 32 bytes of native storage behind one private long.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 32)]
internal struct NativeBlock32
{
  private long data;
}
