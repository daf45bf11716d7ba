using System.Windows;

namespace ControlLibrary;
public static class MsgBox {
    /// <summary>
    /// A message box owned by the window when there is one.
    /// </summary>
    public static MessageBoxResult Show(Window? owner, string text, string caption, MessageBoxButton button, MessageBoxImage icon) {
        return owner == null ? MessageBox.Show(text, caption, button, icon)
            : MessageBox.Show(owner, text, caption, button, icon);
    }
}
