/*
 * Block insert record: the shared header, then reference point, X and Y scales, rotation in
 * radians, and the inserted definition's number.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 72)]
internal struct CDataBlock
{
  internal CData m_Base;
  internal double m_DPKijunTen_x;
  internal double m_DPKijunTen_y;
  internal double m_dBairitsuX;
  internal double m_dBairitsuY;
  internal double m_radKaitenKaku;
  internal int m_nNumber;
}
