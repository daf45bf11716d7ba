using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
/// <summary>
/// Opaque 64-byte reader base; the size must match native.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 64)]
internal struct CJwcReaderBase
{
  /// <summary>XData* records, owned by the reader.</summary>
  internal CObList m_DataList;
}
