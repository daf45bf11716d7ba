/*
 * An embedded image: its name, a pointer to a native byte buffer, and that buffer's size.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 32)]
internal unsafe struct CJwwImage
{
  internal ATL.NativeHandle m_strName;
  internal byte* m_pBuffer;
  internal long m_nSize;
}
