using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
/// <summary>
/// Opaque 5232-byte header; the size must match native.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 5232)]
[UnsafeValueType]
[NativeCppClass]
internal struct CJwcHeader
{
  private long data;
}
