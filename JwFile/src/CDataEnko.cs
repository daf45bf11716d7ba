/*
 * Arc or ellipse record after the shared header: centre, radius, start, sweep and tilt angles,
 * flatness, and a full-circle flag.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
[StructLayout(LayoutKind.Sequential, Size = 88)]
[NativeCppClass]
internal struct CDataEnko
{
  internal CData m_Base;
  internal double m_start_x;
  internal double m_start_y;
  internal double m_dHankei;
  internal double m_radKaishiKaku;
  internal double m_radEnkoKaku;
  internal double m_radKatamukiKaku;
  internal double m_dHenpeiRitsu;
  internal int m_bZenEnFlg;
}
