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
  internal uint m_nVersion;
  /// <summary>Six dwords, 1..6 in every file seen.</summary>
  internal unsafe fixed uint m_anDummy[6];
  /// <summary>The figure's reference point.</summary>
  internal double m_DPGenten_x;
  internal double m_DPGenten_y;
  internal unsafe fixed double m_adScale[16];
  /// <summary>Six doubles, 1.0..6.0 in every file seen.</summary>
  internal unsafe fixed double m_adDummy[6];
  /// <summary>The rectangle round the items and the reference point.</summary>
  internal double m_dMinX;
  internal double m_dMinY;
  internal double m_dMaxX;
  internal double m_dMaxY;
}
