using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
/// <summary>
/// Opaque 104-byte item list; the size must match native.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 104)]
internal struct CDataList
{
  internal CData m_Base;
  internal int m_nNumber;
  internal int m_bReffered;
  internal long m_time;
  internal ATL.NativeHandle m_strName;
  /// <summary>The definition's own items, owned by this block.</summary>
  internal CObList m_DataList;
}
