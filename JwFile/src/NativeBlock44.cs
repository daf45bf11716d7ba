/*
 * Reserves 44 bytes of native storage behind one private int.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
[StructLayout(LayoutKind.Sequential, Size = 44)]
[NativeCppClass]
internal struct NativeBlock44
{
  private int data;
}
