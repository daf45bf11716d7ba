/*
 * Reader layout: a header pointer, then one list of items and one of block definitions.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 152)]
public struct CJwsReader
{
  internal unsafe CJwsHeader* m_pHeader;
  internal CObList m_DataList;
  internal CObList m_DataListList;
}
