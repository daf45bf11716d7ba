using System;
using System.IO;
using System.Reflection;

namespace ControlLibrary;
public static class AssemblyData {
    /// <summary>
    /// The working folder for settings, history, thumbnails and temp files: the Store app's local
    /// folder when given, otherwise %LOCALAPPDATA%\Company\Product from the assembly attributes.
    /// The folder is created if missing.
    /// </summary>
    public static string GetFilePath(Assembly asm, string storeLocalPath) {
        var path = storeLocalPath;
        if (string.IsNullOrEmpty(path)) {
            var name = asm.GetName().Name ?? "App";
            path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                asm.GetCustomAttribute<AssemblyCompanyAttribute>()?.Company ?? name,
                asm.GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? name);
        }
        Directory.CreateDirectory(path);
        return path;
    }
}
