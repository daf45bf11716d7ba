using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
/// <summary>
/// Opaque 568-byte dimension item; the size must match native.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 568)]
[NativeCppClass]
internal struct CDataSunpou
{
  private long data;
}
