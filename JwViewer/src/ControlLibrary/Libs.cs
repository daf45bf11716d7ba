using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;

namespace ControlLibrary;
public static class Libs {
    /// <summary>
    /// True when the program runs from the install folder of the Store package packageId
    /// (...\WindowsApps\Name_Version_Arch_ResourceId_PublisherId\); localPath is then that package's
    /// LocalState folder, otherwise empty.
    /// </summary>
    public static bool GetStoreLocal(string exePath, string packageId, out string localPath) {
        localPath = string.Empty;
        for (var dir = Path.GetDirectoryName(Path.GetFullPath(exePath)); dir != null; dir = Path.GetDirectoryName(dir)) {
            var parts = Path.GetFileName(dir).Split('_');
            if (parts.Length == 5 && parts[0].Equals(packageId, StringComparison.OrdinalIgnoreCase) &&
                Path.GetFileName(Path.GetDirectoryName(dir))?.Equals("WindowsApps", StringComparison.OrdinalIgnoreCase) == true) {
                localPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    "Packages", $"{parts[0]}_{parts[4]}", "LocalState");
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The command-line tokens; an argument starting with urlScheme (protocol activation) is
    /// URL-decoded and split into tokens at blanks, "double quotes" keeping blanks. file is the
    /// first token that is not a /switch, or empty.
    /// </summary>
    public static IEnumerable<string> ArgumentSplit(string[] args, string urlScheme, out string file) {
        var list = new List<string>();
        foreach (var arg in args) {
            if (arg.StartsWith(urlScheme, StringComparison.OrdinalIgnoreCase)) {
                list.AddRange(Regex.Matches(Uri.UnescapeDataString(arg[urlScheme.Length..]), "\"([^\"]*)\"|\\S+")
                    .Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value));
            } else {
                list.Add(arg);
            }
        }
        file = list.FirstOrDefault(s => s.Length > 0 && !s.StartsWith('/')) ?? string.Empty;
        return list;
    }

    /// <summary>
    /// Copies a resource (pack URI) to destFile; an existing file is kept unless overwrite.
    /// Returns whether the file was written.
    /// </summary>
    public static bool CopyModuleIcon(string destFile, string packUri, bool overwrite) {
        try {
            if (!overwrite && File.Exists(destFile)) return false;
            var res = Application.GetResourceStream(new Uri(packUri));
            if (res == null) return false;
            using var src = res.Stream;
            using var dst = File.Create(destFile);
            src.CopyTo(dst);
            return true;
        } catch {
            return false;
        }
    }

    // Settings values read back from text: the parsed value, else the given one.
    public static string CheckValue(string value, string def) => value ?? def;
    public static bool CheckValue(string value, bool def) => bool.TryParse(value, out var v) ? v : def;
    public static int CheckValue(string value, int def) => int.TryParse(value, out var v) ? v : def;
    public static double CheckValue(string value, double def) => double.TryParse(value, out var v) ? v : def;
    public static Version CheckValue(string value, Version def) => Version.TryParse(value, out var v) ? v : def;
    public static Color CheckValue(string value, Color def) {
        try {
            return ColorConverter.ConvertFromString(value) is Color c ? c : def;
        } catch {
            return def;
        }
    }
}
