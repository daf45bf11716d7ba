/*
 * Reserves 120 bytes for a native object with its contents hidden.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 120)]
internal struct CJwwWriterBase
{
  private long data;
}
