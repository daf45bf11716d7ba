/*
 * Dimension record that embeds whole sub-records, each with its own header: the dimension line,
 * its text, two auxiliary lines and four points.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
[StructLayout(LayoutKind.Sequential, Size = 568)]
[NativeCppClass]
internal struct CDataSunpou
{
  internal CData m_Base;
  internal CDataSen m_Sen;
  internal CDataMoji m_Moji;
  internal ushort m_bSxfMode;
  internal CDataSen m_SenHo1;
  internal CDataSen m_SenHo2;
  internal CDataTen m_Ten1;
  internal CDataTen m_Ten2;
  internal CDataTen m_TenHo1;
  internal CDataTen m_TenHo2;
}
