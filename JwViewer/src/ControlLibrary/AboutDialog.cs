using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Interop;

namespace ControlLibrary;
/// <summary>
/// The version dialog: icon, title with version, copyright and the download page link.
/// </summary>
public class AboutDialog : Window {
    public AboutDialog(VersionInfo info) {
        Title = info.Product;
        Icon = info.IconImage;
        SizeToContent = SizeToContent.WidthAndHeight;
        ResizeMode = ResizeMode.NoResize;
        ShowInTaskbar = false;
        WindowStartupLocation = WindowStartupLocation.CenterOwner;

        var text = new StackPanel { Margin = new Thickness(12, 0, 0, 0), MinWidth = 240 };
        text.Children.Add(new TextBlock { Text = info.Title, FontWeight = FontWeights.Bold, Margin = new Thickness(0, 0, 0, 6) });
        text.Children.Add(new TextBlock { Text = info.Copyright });
        // The link appears only when VectorUrl parses as an absolute URI.
        if (Uri.TryCreate(info.VectorUrl, UriKind.Absolute, out var uri)) {
            var link = new Hyperlink(new Run(info.VectorUrl)) { NavigateUri = uri };
            link.RequestNavigate += (s, e) => {
                // On .NET, opening a URL with the default handler needs UseShellExecute.
                Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
                e.Handled = true;
            };
            text.Children.Add(new TextBlock(link) { Margin = new Thickness(0, 6, 0, 0) });
        }
        // A cancel button closes the dialog on click, Enter and Esc.
        text.Children.Add(new Button { Content = "OK", IsDefault = true, IsCancel = true, Width = 80,
            HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 12, 0, 0) });

        var root = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(16) };
        root.Children.Add(new Image { Source = info.IconImage, Width = 48, Height = 48, VerticalAlignment = VerticalAlignment.Top });
        root.Children.Add(text);
        Content = root;
    }

    /// <summary>
    /// Shows the dialog modally, centred on the owner window handle (0 = no owner).
    /// </summary>
    public void Show3(nint ownerHwnd) {
        // The owner is set by handle, so a non-WPF window can own the dialog. CenterOwner needs an
        // owner, so without one the dialog centres on the screen.
        if (ownerHwnd != 0) new WindowInteropHelper(this).Owner = ownerHwnd;
        else WindowStartupLocation = WindowStartupLocation.CenterScreen;
        ShowDialog();
    }
}
