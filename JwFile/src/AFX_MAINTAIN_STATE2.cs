/*
 * Reserves 16 bytes for a native object; its one private field exposes nothing.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct AFX_MAINTAIN_STATE2
{
  private long data;
}
