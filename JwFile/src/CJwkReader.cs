using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
/// <summary>
/// Opaque 80-byte reader; the size must match native.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 80)]
public unsafe struct CJwkReader
{
  internal CJwcReaderBase m_Base;
  /// <summary>Handed to the JwkHeader wrapper, which deletes it.</summary>
  internal CJwkHeader* m_pHeader;
}
