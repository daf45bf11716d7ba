/*
 * Reserves 20 bytes of native storage behind one private int.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
[StructLayout(LayoutKind.Sequential, Size = 20)]
[NativeCppClass]
internal struct NativeBlock20
{
  private int data;
}
