using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
/// <summary>
/// Opaque 408-byte header; the size must match native.
/// </summary>
[UnsafeValueType]
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 408)]
internal struct CJwkHeader
{
  private long data;
}
