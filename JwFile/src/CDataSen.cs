/*
 * Line record: the shared header, then start and end coordinates as doubles.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 56)]
internal struct CDataSen
{
  internal CData m_Base;
  internal double m_start_x;
  internal double m_start_y;
  internal double m_end_x;
  internal double m_end_y;
}
