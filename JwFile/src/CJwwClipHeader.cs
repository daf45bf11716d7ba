/*
 * Clipboard figure header: the reference point, then sixteen scale values in a fixed buffer of
 * doubles.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
[StructLayout(LayoutKind.Sequential, Size = 144)]
[UnsafeValueType]
[NativeCppClass]
internal struct CJwwClipHeader
{
  /// <summary>The reference point.</summary>
  internal double m_DPGenten_x;
  internal double m_DPGenten_y;
  internal unsafe fixed double m_adScale[16];
}
