/*
 * Picks a reader by the file's extension, reads the drawing on a worker thread, converts its
 * records into shapes, and hands them to Host for drawing and to a tree of layers or shape kinds.
 * The mouse handlers pan, zoom to a dragged box, or select a shape. Views are recorded in
 * Settings.Default.View.History, and undo and redo step through them. Settings.Default also keeps
 * the window bounds, panel sizes and toggles between runs. m_Reader, m_Ctx, m_Layer and m_Blocks
 * belong to the drawing being shown and are replaced together only after a read succeeds.
 * Clipboard and save rebuild file data from Host.Shapes plus the block lists kept in m_Blocks.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using ControlLibrary;
using JwFile;
using Microsoft.Win32;
using JwViewer.Properties;
using JwViewer.Shape;

namespace JwViewer;

/// <summary>
/// The main window: opens a drawing with the reader for its kind, turns its items into shapes,
/// draws them on the VisualHost and offers the layer tree, view, select, clipboard and save.
/// </summary>
public partial class MainWindow : Window
{
    /// <summary>
    /// The open dialog offers these extensions; Open uses JwwReader for any extension other than
    /// the last three.
    /// </summary>
    private static readonly string[] Kinds = { ".jww", ".jws", ".jwc", ".jwk" };
    /// <summary>
    /// Kept alive while its drawing is shown and disposed only when the next file has been read.
    /// </summary>
    private IDisposable? m_Reader;
    private DrawContext? m_Ctx;
    private LayerData? m_Layer;
    private List<JwwDataList>? m_Blocks;
    private List<JwShape> m_All = new();
    /// <summary>
    /// Index into Settings.Default.View.History of the view shown, or -1 when the drawing has no
    /// history.
    /// </summary>
    private int m_History = -1;
    /// <summary>
    /// Volatile because the progress callback reads it on the worker thread while OnStop and
    /// OnClosing set it on the UI thread.
    /// </summary>
    private volatile bool m_Stop;
    /// <summary>
    /// m_Busy turns away a second Open while one is awaiting its read; m_NoColor mutes OnBackColor
    /// while SetColorBox moves the selection.
    /// </summary>
    private bool m_Busy, m_NoColor;
    /// <summary>
    /// Last pointer position in ViewArea; panning moves by the difference from it.
    /// </summary>
    private Point m_Down;
    private RubberBandAdorner? m_Band;
    /// <summary>
    /// Open sizes of the layer column and the info row, restored by Slide when a panel reopens.
    /// </summary>
    private double m_TreeWidth = 220, m_InfoHeight = 150;

    public MainWindow()
    {
        InitializeComponent();
        var set = Settings.Default;
        // Expects "x,y,w,h,max" as OnClosing writes it, e.g. "10,20,800,600,1": the first four
        // parts are parsed as a Rect and the last part "1" means maximized.
        var v = set.MainWindow.Split(',');
        if (v.Length == 5)
        {
            try
            {
                // OnClosing writes with the invariant culture; if parsing fails, the empty catch
                // leaves the default placement.
                var r = Rect.Parse(string.Join(",", v, 0, 4));
                (Left, Top, Width, Height) = (r.X, r.Y, r.Width, r.Height);
                // Without Manual, the startup location would override the restored Left and Top.
                WindowStartupLocation = WindowStartupLocation.Manual;
                if (v[4] == "1")
                    WindowState = WindowState.Maximized;
            }
            catch { }
        }
        // Stored widths are used only when all three columns were saved; otherwise the XAML sizes
        // stay.
        if (set.Clms.Count == 3)
            for (int i = 0; i < 3; i++)
                Panels.ColumnDefinitions[i].Width = set.Clms[i];
        // With no stored rows, an active select mode still gets an info row of m_InfoHeight, 150
        // by default.
        if (set.Rows.Count == 3)
            for (int i = 0; i < 3; i++)
                Panels.RowDefinitions[i].Height = set.Rows[i];
        else if (set.Select)
            Panels.RowDefinitions[2].Height = new GridLength(m_InfoHeight);
        // The layer button shows as pressed when the first column has a width.
        LayerButton.IsChecked = 0 < Panels.ColumnDefinitions[0].Width.Value;
        SelectButton.IsChecked = set.Select;
        HiddenButton.IsChecked = set.HiddenText;
        TraceItem.IsChecked = set.TraceMode;
        EmbedItem.IsChecked = set.EmbedText;
        ImageItem.IsChecked = set.ImageOrder;
        // Takes the part of the filter entry before its first '|', that is, the description shown
        // to the user.
        SaveButton.ToolTip = string.Format(Properties.Resources.F_Save, "JWW", ".jww").Split('|')[0];
        Recent.ItemsSource = set.MRUManage.List;
        ColorBox.Items.Add(new SolidColorBrush(Colors.White));
        ColorBox.Items.Add(new SolidColorBrush(Colors.Black));
        // Set before any drawing exists; SetColorBox adds the colour to the box when it is neither
        // white nor black.
        DrawContext.BackColor = set.BackColor;
        SetColorBox(set.BackColor);
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        // A file given at start-up is opened once the window has loaded.
        if (App.ArgName != string.Empty)
            Open(App.ArgName);
    }

    private void OnClosing(object? sender, CancelEventArgs e)
    {
        // A read still running stops at its next progress callback.
        m_Stop = true;
        SaveView();
        var set = Settings.Default;
        // RestoreBounds gives the normal-state bounds even when maximized, and the appended flag
        // restores the maximized state.
        set.MainWindow = RestoreBounds.ToString(CultureInfo.InvariantCulture) + (WindowState == WindowState.Maximized ? ",1" : ",0");
        set.Clms = Panels.ColumnDefinitions.Select(c => c.Width).ToList();
        set.Rows = Panels.RowDefinitions.Select(r => r.Height).ToList();
        set.Exclusive(false);
    }

    //---- open -----------------------------------------------------------------

    private void OnOpen(object sender, RoutedEventArgs e)
    {
        // Yields ".jww;*.jws;*.jwc;*.jwk"; the first filter entry, named "JW", covers all kinds,
        // and each kind follows under its uppercased name, e.g. ".jws" gives "JWS".
        var all = string.Join(";*", Kinds);
        var dlg = new OpenFileDialog
        {
            Filter = string.Join("|", Kinds.Prepend(all).Select(k =>
                string.Format(Properties.Resources.F_Save, k == all ? "JW" : k[1..].ToUpperInvariant(), k))),
        };
        if (dlg.ShowDialog(this) == true)
            Open(dlg.FileName);
    }

    private void OnRecent(object sender, RoutedEventArgs e)
    {
        // Each recent-files item carries its MruFile as DataContext.
        if (((FrameworkElement)sender).DataContext is MruFile f)
            Open(f.file);
    }

    /// <summary>
    /// Reads the file on a worker thread (the stop button ends it through the ProgressHandler),
    /// then builds DrawContext, LayerData, the block definitions and the shapes, and shows them.
    /// </summary>
    private async void Open(string path)
    {
        // A request made during a read is dropped, not queued.
        if (m_Busy)
            return;
        // Stores the view history of the drawing being left before anything changes.
        SaveView();
        m_Busy = true;
        m_Stop = false;
        StopButton.IsEnabled = true;
        Progress.Value = 0;
        var sw = Stopwatch.StartNew();
        // Runs on the worker thread, so the progress bar is updated through the Dispatcher;
        // returning false tells the reader to stop.
        ProgressHandler progress = p =>
        {
            Dispatcher.InvokeAsync(() => Progress.Value = p);
            return !m_Stop;
        };
        try
        {
            // Lowercased so ".JWS" picks the same reader as ".jws".
            var ext = Path.GetExtension(path).ToLowerInvariant();
            // A read failure is rethrown at this await before any field is replaced, so the
            // previous drawing stays shown and usable.
            var reader = await Task.Run<IDisposable>(() =>
            {
                switch (ext)
                {
                    case ".jws": { var r = new JwsReader(); r.Read(path, null, progress); return r; }
                    case ".jwc": { var r = new JwcReader(); r.Read(path, null, progress); return r; }
                    case ".jwk": { var r = new JwkReader(); r.Read(path, null, progress); return r; }
                    default: { var r = new JwwReader(); r.Read(path, null, progress); return r; }
                }
            });
            // The shapes wrap the reader's records, so none may outlive it.
            Host.SetShapes(m_All = new(), false);
            // The tree nodes also reference shapes, so they are cleared before the old reader is
            // disposed.
            Tree.ItemsSource = null;
            m_Reader?.Dispose();
            m_Reader = reader;
            DrawContext.FilePath = path;
            // Static state from the previous file is reset so that its block definitions and layer
            // data flags do not carry over.
            DrawContext.BlockEntities.Clear();
            LayerData.InitDataBit();
            m_Blocks = null;
            // Only the .jww and .jws readers have block lists, so m_Blocks stays null for the
            // other kinds; only JwwReader supplies images.
            switch (reader)
            {
                case JwwReader r:
                    m_Ctx = new DrawContext(r.Header, Host);
                    m_Layer = new LayerData(r.Header);
                    m_All = ToShapes(new JwwToShapeConverter(r.Images), r.DataListList, r.DataList);
                    break;
                case JwsReader r:
                    m_Ctx = new DrawContext(r.Header, Host);
                    m_Layer = new LayerData(r.Header);
                    m_All = ToShapes(new JwwToShapeConverter(null), r.DataListList, r.DataList);
                    break;
                case JwcReader r:
                    m_Ctx = new DrawContext(r.Header, Host);
                    m_Layer = new LayerData(r.Header);
                    m_All = ToShapes(new JwwToShapeConverter(null), r.DataList);
                    break;
                case JwkReader r:
                    m_Ctx = new DrawContext(r.Header, Host);
                    m_Layer = new LayerData(r.Header);
                    m_All = ToShapes(new JwwToShapeConverter(null), r.DataList);
                    break;
            }
            // Shapes are shown first so that Host.Extent covers the new drawing before a zoom to
            // the full extent.
            ShowShapes();
            // Loads this file's stored views; the newest is shown, and a file with no history is
            // zoomed to fit.
            Settings.Default.LoadHistory(path);
            var h = Settings.Default.View.History;
            m_History = h.Count - 1;
            if (0 <= m_History)
                Host.View = h[m_History];
            else
                Host.ZoomTo(Host.Extent, false);
            Settings.Default.MRUManage.Add(path);
            Title = $"{Path.GetFileName(path)} - {Properties.Resources.AppName}";
            Info.Text = string.Empty;
            // Doubles braces written as "{ " and " }" so Format leaves them as text, while
            // placeholders such as "{0}" stay. The arguments are seconds, size in KiB by integer
            // division (1500 bytes gives 1) and the shape count.
            Status.Text = string.Format(Properties.Resources.M_TotalData.Replace("{ ", "{{ ").Replace(" }", " }}"), sw.Elapsed.TotalSeconds, new FileInfo(path).Length / 1024, m_All.Count)
                + (Settings.Default.ImageOrder && m_All.Any(s => s is JwwHatchShape) ? " " + Properties.Resources.W_NoImage.ReplaceLineEndings(" ") : string.Empty);
        }
        catch (Exception ex)
        {
            // Cancel and NotSupportedException show as warnings; any other failure is an error
            // naming the file.
            bool warn = ex is OperationCanceledException || ex is NotSupportedException;
            MsgBox.Show(this,
                ex is OperationCanceledException ? Properties.Resources.W_CANCEL :
                ex is NotSupportedException ? Properties.Resources.W_NEXTVer :
                string.Format(Properties.Resources.E_READ, Path.GetFileName(path)),
                warn ? Properties.Resources.M_Warning : Properties.Resources.M_Error,
                MessageBoxButton.OK, warn ? MessageBoxImage.Warning : MessageBoxImage.Error);
        }
        finally
        {
            // Runs on success and failure alike, so a failed read never leaves Open blocked.
            m_Busy = false;
            StopButton.IsEnabled = false;
            Progress.Value = 0;
        }
    }

    /// <summary>The block definitions go to DrawContext.BlockEntities before the inserts that draw them are converted.</summary>
    private List<JwShape> ToShapes(JwwToShapeConverter conv, List<JwwDataList> blocks, List<JwwData> list)
    {
        // Kept so clipboard and save can write the block definitions back out.
        m_Blocks = blocks;
        foreach (var b in blocks)
            DrawContext.BlockEntities.Add(new JwBlockEntity(b, conv));
        // Records for which Convert gives no JwShape are dropped by OfType.
        return list.Select(d => conv.Convert(d)).OfType<JwShape>().ToList();
    }

    private static List<JwShape> ToShapes(JwwToShapeConverter conv, List<JwcData> list)
    {
        // These kinds have no block lists, so nothing is registered in BlockEntities.
        return list.Select(d => conv.Convert(d)).OfType<JwShape>().ToList();
    }

    /// <summary>Draws the shapes and builds the tree; with Settings.ImageOrder remnant images go last.</summary>
    private void ShowShapes()
    {
        // OrderBy on a bool is stable and puts false first, so with ImageOrder the hatch shapes
        // move to the end in their own order; otherwise the order stays as read.
        var shapes = m_All.OrderBy(s => Settings.Default.ImageOrder && s is JwwHatchShape).ToList();
        // The same ordered list feeds both drawing and tree, so tree order matches drawing order.
        Host.SetShapes(shapes, Settings.Default.TraceMode);
        Tree.ItemsSource = BuildTree(shapes);
        ViewArea.Background = new SolidColorBrush(DrawContext.BackColor);
    }

    /// <summary>
    /// Layer groups with the layers that hold data, their states from LayerData; in trace mode one
    /// group per shape kind (TraceLayer) holding its shapes.
    /// </summary>
    private ObservableCollection<TreeSource> BuildTree(List<JwShape> shapes)
    {
        var root = new ObservableCollection<TreeSource>();
        if (Settings.Default.TraceMode)
        {
            // Groups follow the kind number, except that with ImageOrder the hatch group is forced
            // last by int.MaxValue.
            foreach (var g in shapes.GroupBy(s => s.ShapeType).OrderBy(g =>
                Settings.Default.ImageOrder && g.Key == (int)TraceLayer.L_HATCH ? int.MaxValue : g.Key))
            {
                // Each trace group and leaf gets status 2; a leaf is labelled by Simple() unless
                // that is empty, then by Attrib().
                var n = new TreeSource { Group = true, Layer = g.Key, Status = 2, IsExpanded = false, Text = string.Format(JwShape.TraceName(g.Key), g.Count()) };
                foreach (var s in g)
                    n.Add(new TreeSource { Layer = g.Key, Shape = s, Status = 2, Text = s.Simple() is { Length: > 0 } t ? t : s.Attrib() });
                root.Add(n);
            }
        }
        else if (m_Layer != null)
        {
            // 16 groups of 16 layers; layer l = i * 16 + j, so group 2, layer A is l = 42, and
            // labels show hexadecimal digits.
            for (int i = 0; i < 16; i++)
            {
                var n = new TreeSource { Group = true, Layer = i * 16, Status = m_Layer.GLayStatus[i], Text = $"{i:X}:{m_Layer.GLayName[i]}" };
                for (int j = 0; j < 16; j++)
                {
                    int l = i * 16 + j;
                    // Layers that hold no data get no node.
                    if (!LayerData.GetDataBit(l))
                        continue;
                    n.Add(new TreeSource { Layer = l, Status = m_Layer.LayerStatus[l], Text = $"{j:X}:{m_Layer.LayerName[l]}" });
                    // A layer is drawn only when both its group status and its own status are
                    // positive.
                    Host.LayerSwitch(l, 0 < n.Status && 0 < m_Layer.LayerStatus[l], null);
                }
                root.Add(n);
            }
        }
        return root;
    }

    private void OnNode(object sender, MouseButtonEventArgs e)
    {
        // Before any file is read there is no LayerData, so clicks do nothing.
        if (m_Layer == null || ((FrameworkElement)sender).DataContext is not TreeSource item)
            return;
        m_Layer.ChangeStatus(item, Host);
        // The next undo starts again from the newest recorded view.
        m_History = Settings.Default.View.History.Count - 1;
    }

    private void OnStop(object sender, RoutedEventArgs e) => m_Stop = true;

    //---- view -----------------------------------------------------------------

    private void OnWheel(object sender, MouseWheelEventArgs e) => Host.ZoomAt(e.GetPosition(Host), 0 < e.Delta ? 1.25 : 0.8);

    private void OnDown(object sender, MouseButtonEventArgs e)
    {
        m_Down = e.GetPosition(ViewArea);
        // Capture keeps drags tracked when the pointer leaves ViewArea.
        ViewArea.CaptureMouse();
        // The left button starts a rubber band; other buttons leave m_Band null, so OnMove pans
        // instead.
        if (e.ChangedButton == MouseButton.Left && m_Band == null)
        {
            m_Band = new RubberBandAdorner(Host, e.GetPosition(Host));
            AdornerLayer.GetAdornerLayer(Host)?.Add(m_Band);
        }
    }

    private void OnMove(object sender, MouseEventArgs e)
    {
        // While a band exists the drag only resizes it, so a left drag never pans.
        if (m_Band != null)
            m_Band.Update(e.GetPosition(Host));
        else if (ViewArea.IsMouseCaptured)
        {
            var p = e.GetPosition(ViewArea);
            Host.Pan(p - m_Down);
            // Moving the anchor each time makes every pan step a small delta instead of a growing
            // total.
            m_Down = p;
        }
    }

    /// <summary>A left drag zooms to the rubber band; a left click selects when select is on.</summary>
    private void OnUp(object sender, MouseButtonEventArgs e)
    {
        // Released for every button, including the middle and right buttons used for panning.
        ViewArea.ReleaseMouseCapture();
        if (m_Band == null || e.ChangedButton != MouseButton.Left)
            return;
        AdornerLayer.GetAdornerLayer(Host)?.Remove(m_Band);
        var r = m_Band.Region;
        m_Band = null;
        // Region is in drawing units and Scale turns it into pixels. A box over 4 pixels each way
        // zooms; anything smaller counts as a click. With Scale 2, a 3 x 1 region gives 6 x 2
        // pixels, so it counts as a click.
        if (4 < r.Width * DrawContext.Scale && 4 < r.Height * DrawContext.Scale)
            Host.ZoomTo(r, false);
        else if (Settings.Default.Select)
        {
            // The 8-pixel hit tolerance is converted to drawing units at the current scale.
            Host.ShapeDraw(new TreeSource { Shape = Host.HitTest(e.GetPosition(Host), 8 / DrawContext.Scale), Status = 4 });
            ShowInfo();
        }
    }

    private void OnMaxZoom(object sender, RoutedEventArgs e) => Host.ZoomTo(Host.Extent, false);
    private void OnUndo(object sender, RoutedEventArgs e) => Step(-1);
    private void OnRedo(object sender, RoutedEventArgs e) => Step(1);

    private void Step(int d)
    {
        var h = Settings.Default.View.History;
        if (h.Count == 0)
            return;
        // Clamped, so undo at the oldest view and redo at the newest stay where they are.
        m_History = Math.Clamp(m_History + d, 0, h.Count - 1);
        Host.View = h[m_History];
    }

    private void OnViewRec(object sender, RoutedEventArgs e)
    {
        // With no file open there is nowhere to store the view.
        if (DrawContext.FilePath == string.Empty)
            return;
        var h = Settings.Default.View.History;
        // The current view is appended and saved at once, and becomes the position for undo.
        h.Add(Host.View);
        m_History = h.Count - 1;
        Settings.Default.SaveHistory(DrawContext.FilePath, Host);
    }

    /// <summary>Keeps the view history of the shown drawing and its thumbnail for the recent-files list.</summary>
    private void SaveView()
    {
        // Skipped when no drawing with shapes is shown, so an empty view never overwrites stored
        // history.
        if (DrawContext.FilePath != string.Empty && 0 < Host.Shapes.Count)
            Settings.Default.SaveHistory(DrawContext.FilePath, Host);
    }

    //---- panels and settings ----------------------------------------------------

    private void OnLayerPanel(object sender, RoutedEventArgs e) =>
        Slide(Panels.ColumnDefinitions[0], ColumnDefinition.WidthProperty, LayerButton.IsChecked == true, ref m_TreeWidth);

    private void OnSelect(object sender, RoutedEventArgs e)
    {
        Settings.Default.Select = SelectButton.IsChecked == true;
        Slide(Panels.RowDefinitions[2], RowDefinition.HeightProperty, Settings.Default.Select, ref m_InfoHeight);
        if (!Settings.Default.Select)
        {
            // An empty TreeSource clears the highlighted selection.
            Host.ShapeDraw(new TreeSource());
            Info.Text = string.Empty;
        }
    }

    /// <summary>Opens or closes a panel with GridLengthAnimation, remembering its open size.</summary>
    private static void Slide(ContentElement d, DependencyProperty p, bool open, ref double keep)
    {
        // On close, a nonzero current size is remembered so the next open restores it.
        var from = (GridLength)d.GetValue(p);
        if (!open && 0 < from.Value)
            keep = from.Value;
        var to = new GridLength(open ? keep : 0);
        // The final value is set first; FillBehavior.Stop then hands the property back to that
        // value, so the panel keeps its size and can still be resized by hand.
        d.SetValue(p, to);
        d.BeginAnimation(p, new GridLengthAnimation { From = from, To = to, Duration = TimeSpan.FromMilliseconds(250), FillBehavior = FillBehavior.Stop });
    }

    private void ShowInfo()
    {
        var s = Host.Selected;
        // Shows the attribute, short and detail text of the selection, or the no-selection
        // message.
        Info.Text = s == null ? $"{Properties.Resources.M_Select} {Properties.Resources.M_Select0}" :
            $"{Properties.Resources.M_Select} {Properties.Resources.M_Select1}\n{s.Attrib()}\n{s.Simple()}\n{s.Detail()}";
    }

    private void OnKey(object sender, KeyEventArgs e)
    {
        // Ctrl+H works only with Control alone, and toggles the button exactly as a click would.
        if (e.Key == Key.H && Keyboard.Modifiers == ModifierKeys.Control)
        {
            HiddenButton.IsChecked = HiddenButton.IsChecked != true;
            OnHiddenText(sender, e);
            e.Handled = true;
        }
    }

    private void OnHiddenText(object sender, RoutedEventArgs e)
    {
        Settings.Default.HiddenText = HiddenButton.IsChecked == true;
        Host.Redraw();
    }

    private void OnEmbedText(object sender, RoutedEventArgs e)
    {
        Settings.Default.EmbedText = EmbedItem.IsChecked;
        Host.Redraw();
    }

    private void OnImageOrder(object sender, RoutedEventArgs e)
    {
        Settings.Default.ImageOrder = ImageItem.IsChecked;
        // Order changes need the list re-sorted and the tree rebuilt, not just a redraw.
        ShowShapes();
    }

    private void OnTraceMode(object sender, RoutedEventArgs e)
    {
        Settings.Default.TraceMode = TraceItem.IsChecked;
        ShowShapes();
    }

    /// <summary>Shows c in the background-colour box (adding it when missing) and keeps it as the setting.</summary>
    public void SetColorBox(Color c)
    {
        // Matched by colour value, so a stored white or black reuses the brush added in the
        // constructor.
        var item = ColorBox.Items.OfType<SolidColorBrush>().FirstOrDefault(b => b.Color == c);
        if (item == null)
            ColorBox.Items.Add(item = new SolidColorBrush(c));
        // Guarded so the selection change does not run OnBackColor's redraw and context update.
        m_NoColor = true;
        ColorBox.SelectedItem = item;
        m_NoColor = false;
        Settings.Default.BackColor = c;
        ViewArea.Background = item;
    }

    private void OnBackColor(object sender, SelectionChangedEventArgs e)
    {
        if (m_NoColor || ColorBox.SelectedItem is not SolidColorBrush b)
            return;
        Settings.Default.BackColor = b.Color;
        ViewArea.Background = b;
        // With a drawing loaded the change goes through its context; otherwise only the static
        // colour is set.
        if (m_Ctx != null)
            m_Ctx.SetBackColor(b.Color);
        else
            DrawContext.BackColor = b.Color;
        Host.Redraw();
    }

    private void OnAbout(object sender, RoutedEventArgs e) => App.AboutDlg(new WindowInteropHelper(this).Handle);

    //---- clipboard and save -----------------------------------------------------

    /// <summary>The selected shape, or all shapes, as JW_CAD data under the clipboard format "Jw_win".</summary>
    private void OnClipData(object sender, RoutedEventArgs e)
    {
        // A selection limits the copy to that shape; otherwise every shown shape is copied.
        var list = Host.Selected != null ? new List<JwShape> { Host.Selected } : Host.Shapes;
        if (list.Count == 0)
            return;
        try
        {
            using var cw = new JwwClipWriter();
            foreach (var s in list)
                cw.DataList.Add(s.CreateJwwData());
            // Block definitions are added in full even for a single shape, so any insert it holds
            // stays resolvable.
            foreach (var b in m_Blocks ?? new())
                cw.DataListList.Add(b);
            var data = new DataObject();
            data.SetData("Jw_win", new MemoryStream(cw.ToArray()));
            // Passing true keeps the data on the clipboard after the program exits.
            Clipboard.SetDataObject(data, true);
        }
        catch
        {
            // Any failure while building or copying shows the same write error.
            MsgBox.Show(this, Properties.Resources.E_WRITE, Properties.Resources.M_Error, MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }

    private void OnClipImage(object sender, RoutedEventArgs e)
    {
        // Only an image shape can be copied as a picture; any other selection does nothing.
        if (Host.Selected is JwwImageShape im)
            im.CopyToClipboard();
    }

    /// <summary>
    /// Saves a selected image as its file; otherwise the drawing as .jww, its header copied from
    /// the file read (DrawContext.CopyHead) or, for the other kinds, from the template drawing.
    /// </summary>
    private void OnSave(object sender, RoutedEventArgs e)
    {
        // A selected image is saved on its own, ahead of the drawing.
        var im = Host.Selected as JwwImageShape;
        if (im == null && m_Ctx == null)
            return;
        var name = im != null ? Path.GetFileName(im.FileName) : Path.GetFileNameWithoutExtension(DrawContext.FilePath) + ".jww";
        var ext = Path.GetExtension(name);
        var dlg = new SaveFileDialog
        {
            FileName = name,
            Filter = string.Format(Properties.Resources.F_Save, ext.TrimStart('.').ToUpperInvariant(), ext),
            InitialDirectory = Settings.Default.OutFolder,
        };
        if (dlg.ShowDialog(this) != true)
            return;
        // The chosen folder becomes the starting folder for the next save.
        Settings.Default.OutFolder = Path.GetDirectoryName(dlg.FileName) ?? string.Empty;
        try
        {
            if (im != null)
            {
                // A false result is turned into an IOException so the message names the file.
                if (!im.SaveFile(dlg.FileName))
                    throw new IOException();
                return;
            }
            using var w = new JwwWriter();
            // When the header cannot be copied, the template is written to the temp folder and
            // read back to supply one.
            if (!m_Ctx!.CopyHead(w))
            {
                var t = Path.Combine(App.GetTempPath(), "template.jww");
                File.WriteAllBytes(t, Properties.Resources.template);
                using var tr = new JwwReader();
                tr.Read(t, null, null);
                w.InitHeader(tr.Header);
            }
            foreach (var s in Host.Shapes)
                w.DataList.Add(s.CreateJwwData());
            foreach (var b in m_Blocks ?? new())
                w.DataListList.Add(b);
            // Only .jww drawings carry images to write back.
            if (m_Reader is JwwReader jr)
                w.Images.AddRange(jr.Images);
            w.Write(dlg.FileName);
        }
        catch (Exception ex)
        {
            // File-system and access errors name the target file; any other failure shows the
            // general write error.
            MsgBox.Show(this, ex is IOException || ex is UnauthorizedAccessException ? string.Format(Properties.Resources.E_FILE, dlg.FileName) : Properties.Resources.E_WRITE,
                Properties.Resources.M_Error, MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
