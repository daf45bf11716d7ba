/*
 * Reserves 264 bytes of native state behind a single private field.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
[StructLayout(LayoutKind.Sequential, Size = 264)]
[UnsafeValueType]
[NativeCppClass]
internal struct AFX_MODULE_STATE
{
  private long data;
}
