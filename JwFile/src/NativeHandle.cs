using System.Runtime.InteropServices;

namespace ATL
{
  /// <summary>
  /// One native string (a CString): a pointer to NUL-terminated UTF-16 characters, or null for "".
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Size = 8)]
  public unsafe struct NativeHandle
  {
    internal char* m_psz;
  }
}
