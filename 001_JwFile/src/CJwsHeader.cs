using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
/// <summary>
/// Opaque 264-byte header; the size must match native.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 264)]
[UnsafeValueType]
[NativeCppClass]
internal struct CJwsHeader
{
  private long data;
}
