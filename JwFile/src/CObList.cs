using System.Runtime.InteropServices;
/// <summary>
/// Native list of item pointers (CData*, CDataList* or CJwwImage*); the list owns the array, not
/// the items unless its owner says so.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal unsafe struct CObList
{
  internal void** m_pItems;
  internal int m_nCount;
  internal int m_nCapacity;
}
