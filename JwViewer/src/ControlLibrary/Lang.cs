using System.Globalization;

namespace ControlLibrary;
public static class Lang {
    /// <summary>
    /// An empty name keeps the system language and returns it; a culture name ("ja-JP", "en-US")
    /// becomes the UI language of this and every later thread and is returned.
    /// </summary>
    public static CultureInfo SetCultureInfo(string name) {
        if (string.IsNullOrEmpty(name)) return CultureInfo.CurrentUICulture;
        var ci = CultureInfo.GetCultureInfo(name);
        CultureInfo.CurrentUICulture = ci;
        CultureInfo.DefaultThreadCurrentUICulture = ci;
        return ci;
    }
}
