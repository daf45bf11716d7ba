using System.Runtime.InteropServices;

namespace ControlLibrary;
/// <summary>
/// Windows API calls.
/// </summary>
public static class Win32API {
    // ctx is a DPI_AWARENESS_CONTEXT, e.g. -4 = per-monitor aware v2. It fails (false) once the
    // process awareness is already set.
    [DllImport("user32.dll", SetLastError = true)]
    public static extern bool SetProcessDpiAwarenessContext(nint ctx);

    // attr 20 = DWMWA_USE_IMMERSIVE_DARK_MODE (dark title bar); returns an HRESULT.
    [DllImport("dwmapi.dll")]
    internal static extern int DwmSetWindowAttribute(nint hwnd, int attr, ref int value, int size);
}
