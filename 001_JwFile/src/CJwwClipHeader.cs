using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
/// <summary>
/// Opaque 144-byte clip header; the size must match native.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 144)]
[UnsafeValueType]
[NativeCppClass]
internal struct CJwwClipHeader
{
  private double data;
}
