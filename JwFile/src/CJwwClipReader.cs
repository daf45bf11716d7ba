/*
 * Clipboard reader layout: a header pointer, the item list, then the list of block definitions.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
[StructLayout(LayoutKind.Sequential, Size = 128)]
[NativeCppClass]
public struct CJwwClipReader
{
  internal unsafe CJwwClipHeader* m_pHeader;
  internal CObList m_DataList;
  internal CObList m_DataListList;
}
