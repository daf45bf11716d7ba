/*
 * Drawing reader layout: a header pointer, the item list, block definitions, then images;
 * JwwReader reaches one through m_pReader.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
[StructLayout(LayoutKind.Sequential, Size = 152)]
[NativeCppClass]
public unsafe struct CJwwReader
{
  internal CJwwHeader* m_pHeader;
  internal CObList m_DataList;
  internal CObList m_DataListList;
  /// <summary>CJwwImage* items.</summary>
  internal CObList m_Images;
}
