using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
/// <summary>
/// Opaque 96-byte solid item; the size must match native.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 96)]
[NativeCppClass]
internal struct CDataSolid
{
  private long data;
}
