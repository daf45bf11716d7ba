using System.Windows.Media;

namespace ControlLibrary;
public static class ColorCheck {
    /// <summary>
    /// Black on a light colour, white on a dark one (perceived brightness, ITU-R BT.601 weights).
    /// </summary>
    public static Color chooseTextColor(Color background) {
        int y = (background.R * 299 + background.G * 587 + background.B * 114) / 1000;
        return y >= 128 ? Colors.Black : Colors.White;
    }
}
