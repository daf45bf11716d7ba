/*
 * Reserves 128 bytes for a native writer with no visible fields.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 128)]
internal struct CJwwClipWriter
{
  private long data;
}
