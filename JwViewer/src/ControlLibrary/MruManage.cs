using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;

namespace ControlLibrary;
/// <summary>
/// One recent file: its path, its icon by extension and its thumbnail. The properties are
/// bindable (lower-case names as the callers use them).
/// </summary>
public class MruFile : ViewModelBase {
    private readonly bool _useThumb;
    private string _thumb = string.Empty;

    public MruFile(string file, ImageSource? icon, bool useThumb) {
        this.file = file;
        this.icon = icon;
        _useThumb = useThumb;
    }

    public string file { get; }
    public string name => Path.GetFileName(file);
    public ImageSource? icon { get; }
    /// <summary>
    /// Path of the thumbnail .png; setting it (again) also refreshes image.
    /// </summary>
    public string thumb {
        get { return _thumb; }
        set { _thumb = value; OnPropertyChanged(); OnPropertyChanged(nameof(image)); }
    }
    /// <summary>
    /// The thumbnail, read anew without locking the file, or the icon when there is none.
    /// </summary>
    public ImageSource? image {
        get {
            if (!_useThumb || !File.Exists(thumb)) return icon;
            try {
                var bmp = new BitmapImage();
                bmp.BeginInit();
                bmp.CacheOption = BitmapCacheOption.OnLoad;
                bmp.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
                bmp.UriSource = new Uri(thumb);
                bmp.EndInit();
                bmp.Freeze();
                return bmp;
            } catch {
                return icon;
            }
        }
    }
}

/// <summary>
/// The recent-files list, newest first, kept in Setting.xml as &lt;File&gt; elements.
/// </summary>
public class MruManage {
    private readonly bool _useThumb;
    private readonly Dictionary<string, string> _icons = new(StringComparer.OrdinalIgnoreCase);
    private string _folder = string.Empty;
    private int _max = 10;
    private bool _removeMissing;
    private string? _defaultIcon;

    public ObservableCollection<MruFile> List { get; } = new();

    /// <param name="thumbnail">entries show their thumbnail (else only the icon)</param>
    public MruManage(bool thumbnail) {
        _useThumb = thumbnail;
    }

    /// <summary>
    /// Empties the list and sets it up: folder the thumbnails lie in (relative thumbnail names are
    /// taken from it), at most max entries, whether files that no longer exist are dropped when
    /// read, and the pack URI of the icon for extensions without their own (null = none).
    /// </summary>
    public void Initialize(string folder, int max, bool removeMissing, string? defaultIcon) {
        _folder = folder;
        _max = Math.Max(1, max);
        _removeMissing = removeMissing;
        _defaultIcon = defaultIcon;
        List.Clear();
    }

    /// <summary>
    /// The icon (pack URI) shown for files with this extension, e.g. ".jww".
    /// </summary>
    public void AddIcon(string ext, string packUri) {
        _icons[ext] = packUri;
    }

    /// <summary>
    /// Puts the file at the top of the list (moving it if listed, keeping its thumbnail) and drops
    /// the oldest beyond the maximum. Returns its entry.
    /// </summary>
    public MruFile Add(string file) {
        var entry = Find(file);
        if (entry != null) List.Remove(entry);
        else entry = new MruFile(file, GetIcon(file), _useThumb);
        List.Insert(0, entry);
        while (List.Count > _max) List.RemoveAt(List.Count - 1);
        return entry;
    }

    /// <summary>
    /// Sets the thumbnail of a listed file; unlisted files are ignored.
    /// </summary>
    public void SetThumbFile(string file, string pngPath) {
        var entry = Find(file);
        if (entry != null) entry.thumb = Path.Combine(_folder, pngPath);
    }

    public void WriteXmlMRUs(XmlWriter writer, string element) {
        writer.WriteStartElement(element);
        foreach (var entry in List) writer.WriteElementString("File", entry.file);
        writer.WriteFullEndElement();
    }

    /// <summary>
    /// Reads the list from the reader standing on the start of element, up to its end element.
    /// </summary>
    public void ReadXmlMRUs(XmlReader reader, string element) {
        List.Clear();
        if (reader.IsEmptyElement) return;
        while (reader.Read()) {
            if (reader.NodeType == XmlNodeType.EndElement && reader.Name == element) break;
            if (reader.NodeType != XmlNodeType.Element || reader.Name != "File") continue;
            var file = reader.ReadString();
            if (file.Length == 0 || List.Count >= _max || Find(file) != null) continue;
            if (_removeMissing && !File.Exists(file)) continue;
            List.Add(new MruFile(file, GetIcon(file), _useThumb));
        }
    }

    private MruFile? Find(string file) {
        return List.FirstOrDefault(e => string.Equals(e.file, file, StringComparison.OrdinalIgnoreCase));
    }

    private ImageSource? GetIcon(string file) {
        var uri = _icons.TryGetValue(Path.GetExtension(file), out var u) ? u : _defaultIcon;
        try {
            return uri == null ? null : new BitmapImage(new Uri(uri));
        } catch {
            return null;
        }
    }
}
