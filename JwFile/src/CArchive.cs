/*
 * Reserves 112 bytes for a native object; managed code sees no fields.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 112)]
internal struct CArchive
{
  private long data;
}
