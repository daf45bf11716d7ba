/*
 * Reserves 376 bytes for a native object; no field is exposed.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 376)]
internal struct CJwCADUtilizeApp
{
  private long data;
}
