/*
 * Point record: the shared header, position, a temporary-point flag, then marker code, rotation in
 * radians and scale.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 64)]
internal struct CDataTen
{
  internal CData m_Base;
  internal double m_start_x;
  internal double m_start_y;
  internal int m_bKariten;
  internal int m_nCode;
  internal double m_radKaitenKaku;
  internal double m_dBairitsu;
}
