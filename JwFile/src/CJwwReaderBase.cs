/*
 * Reserves 120 bytes for a native object behind one private field.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
[StructLayout(LayoutKind.Sequential, Size = 120)]
[NativeCppClass]
internal struct CJwwReaderBase
{
  private long data;
}
