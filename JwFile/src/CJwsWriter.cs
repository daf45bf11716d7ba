/*
 * Reserves 128 bytes for a native writer; its contents stay private.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
[StructLayout(LayoutKind.Sequential, Size = 128)]
[NativeCppClass]
internal struct CJwsWriter
{
  private long data;
}
