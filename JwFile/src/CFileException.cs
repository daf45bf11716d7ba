/*
 * Reserves 32 bytes for a native object; its contents stay private.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
[StructLayout(LayoutKind.Sequential, Size = 32)]
[NativeCppClass]
internal struct CFileException
{
  private long data;
}
