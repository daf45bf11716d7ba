using System;
using System.Reflection;
using System.Windows.Media;

namespace ControlLibrary;
/// <summary>
/// What the about dialog shows, taken from the assembly attributes; the program may replace the
/// texts before showing it.
/// </summary>
public class VersionInfo {
    public Version Version { get; }
    public string VersionStr { get; }
    public string Product { get; set; }
    public string Title { get; set; }
    public string Copyright { get; set; }
    public string VectorUrl { get; set; } = string.Empty;
    public ImageSource? IconImage { get; set; }

    public VersionInfo(Assembly asm) {
        Version = asm.GetName().Version ?? new Version();
        VersionStr = Version.ToString();
        Product = asm.GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? asm.GetName().Name ?? string.Empty;
        Title = $"{asm.GetCustomAttribute<AssemblyTitleAttribute>()?.Title ?? Product} Version {VersionStr}";
        Copyright = asm.GetCustomAttribute<AssemblyCopyrightAttribute>()?.Copyright ?? string.Empty;
    }
}
