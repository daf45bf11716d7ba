/*
 * Reserves 28 bytes of native storage; its only field is private.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
internal struct NativeBlock28C
{
  private int data;
}
