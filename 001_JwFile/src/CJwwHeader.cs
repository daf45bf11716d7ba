using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
/// <summary>
/// Size must equal the byte count JwwHeader allocates, 18360.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 18360)]
[UnsafeValueType]
[NativeCppClass]
internal struct CJwwHeader
{
  private long data;
}
