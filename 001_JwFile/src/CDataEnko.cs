using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
/// <summary>
/// Opaque 88-byte arc item; the size must match native.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 88)]
[NativeCppClass]
internal struct CDataEnko
{
  private long data;
}
