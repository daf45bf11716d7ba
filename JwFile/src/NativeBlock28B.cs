/*
 * Reserves 28 bytes of native storage behind one private int.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 28)]
internal struct NativeBlock28B
{
  private int data;
}
