using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
/// <summary>
/// Opaque 5232-byte header; the size must match native.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 5232)]
[UnsafeValueType]
[NativeCppClass]
internal unsafe struct CJwcHeader
{
  /// <summary>Layer names (16 × group + layer), group names, memo: 273 ATL.NativeHandle in a row.</summary>
  internal fixed long m_strLayName[256];
  internal fixed long m_strGLayName[16];
  internal ATL.NativeHandle m_strMemo;
  /// <summary>Paper 0-4 = A0-A4 and write selection (group × 16 + layer), CSV0 fields 11 and 10.</summary>
  internal int m_nZumen;
  internal int m_nWriteGLay;
  /// <summary>Temporary points (slot 0 unused), text presets per text type 0-10, group scales.</summary>
  internal fixed float m_afVirTenX[101];
  internal fixed float m_afVirTenY[101];
  internal fixed byte m_abLayer[101];
  internal fixed ushort m_aMojiColor[11];
  internal fixed short m_aMojiWidth[11];
  internal fixed short m_aMojiHeight[11];
  internal fixed short m_aMojiPitch[11];
  internal fixed float m_afScale[16];
  /// <summary>Edit flags (group, then 16 × group + layer), visible flags likewise, write layers.</summary>
  internal fixed byte m_anSearchGLay[16];
  internal fixed byte m_anSearchLay[256];
  internal fixed byte m_anGLay[16];
  internal fixed byte m_anLay[256];
  internal fixed byte m_anWriteLay[16];
}
