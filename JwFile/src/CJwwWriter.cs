/*
 * Reserves 152 bytes for a native writer; no field is exposed.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
[StructLayout(LayoutKind.Sequential, Size = 152)]
[NativeCppClass]
internal struct CJwwWriter
{
  private long data;
}
