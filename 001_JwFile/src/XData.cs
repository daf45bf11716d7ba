// PLACEHOLDER (to be replaced by the JWC work)
using System.Runtime.InteropServices;
[StructLayout(LayoutKind.Sequential)]
public struct XData
{
  private long data;
}
