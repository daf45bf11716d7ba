/*
 * The 24-byte header that each item record here embeds first: kind, group, pen style, colour and
 * width, layer, group layer, flags.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
public struct CData
{
  /// <summary>Class kind (Module1.KIND_*) kept in the vtable slot.</summary>
  internal long m_nKind;
  internal int m_lGroup;
  internal byte m_nPenStyle;
  internal ushort m_nPenColor;
  internal ushort m_nPenWidth;
  internal ushort m_nLayer;
  internal ushort m_nGLayer;
  internal ushort m_sFlg;
}
