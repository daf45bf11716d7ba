/*
 * Filled solid record: the shared header, four corners stored as start, end, point 2 and point 3,
 * then a fill colour.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
[StructLayout(LayoutKind.Sequential, Size = 96)]
[NativeCppClass]
internal struct CDataSolid
{
  internal CData m_Base;
  internal double m_start_x;
  internal double m_start_y;
  internal double m_end_x;
  internal double m_end_y;
  internal double m_DPoint2_x;
  internal double m_DPoint2_y;
  internal double m_DPoint3_x;
  internal double m_DPoint3_y;
  internal int m_Color;
}
