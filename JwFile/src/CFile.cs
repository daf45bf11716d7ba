/*
 * Reserves 40 bytes for a native object with no visible fields.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
[StructLayout(LayoutKind.Sequential, Size = 40)]
[NativeCppClass]
internal struct CFile
{
  private long data;
}
