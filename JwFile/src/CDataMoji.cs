/*
 * Mirrors a native text item: the shared base, the baseline end points, the text type, size,
 * spacing and angle, and two string handles.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
/// <summary>
/// Opaque 112-byte text item; the size must match native.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 112)]
internal struct CDataMoji
{
  internal CData m_Base;
  internal double m_start_x;
  internal double m_start_y;
  internal double m_end_x;
  internal double m_end_y;
  internal int m_nMojiShu;
  internal double m_dSizeX;
  internal double m_dSizeY;
  internal double m_dKankaku;
  internal double m_degKakudo;
  /// <summary>
  /// JwwMoji reads and writes both handles through Module1.GetString and SetString.
  /// </summary>
  internal ATL.NativeHandle m_strFontName;
  internal ATL.NativeHandle m_string;
}
