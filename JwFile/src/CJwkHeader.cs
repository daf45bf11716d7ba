using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
/// <summary>
/// Opaque 408-byte header; the size must match native.
/// </summary>
[UnsafeValueType]
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 408)]
internal unsafe struct CJwkHeader
{
  /// <summary>Scale denominator per group: the figure's one scale (CSV field 8) in all sixteen.</summary>
  internal fixed double m_adScale[16];
  /// <summary>Per group, bit n set when a record lies on layer n of that group.</summary>
  internal fixed uint m_anLayerData[16];
}
