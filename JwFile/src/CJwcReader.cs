/*
 * Reader layout: the base holding the item list, then a pointer to its header.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
[StructLayout(LayoutKind.Sequential, Size = 72)]
[NativeCppClass]
public unsafe struct CJwcReader
{
  internal CJwcReaderBase m_Base;
  internal CJwcHeader* m_pHeader;
}
