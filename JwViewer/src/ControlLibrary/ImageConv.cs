using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ControlLibrary;
public static class ImageConv {
    /// <summary>
    /// Recolours an image to the colour: black becomes the colour, white stays white, greys go in
    /// between; alpha and DPI are kept. Null gives null.
    /// </summary>
    public static ImageSource? ColorConvert(BitmapSource? src, Color c) {
        if (src == null) return null;
        var bmp = new FormatConvertedBitmap(src, PixelFormats.Bgra32, null, 0);
        int w = bmp.PixelWidth, h = bmp.PixelHeight, stride = w * 4;
        var px = new byte[stride * h];
        bmp.CopyPixels(px, stride, 0);
        for (int i = 0; i < px.Length; i += 4) {
            int y = (px[i + 2] * 299 + px[i + 1] * 587 + px[i] * 114) / 1000;
            px[i] = (byte)(c.B + (255 - c.B) * y / 255);
            px[i + 1] = (byte)(c.G + (255 - c.G) * y / 255);
            px[i + 2] = (byte)(c.R + (255 - c.R) * y / 255);
        }
        var res = BitmapSource.Create(w, h, src.DpiX, src.DpiY, PixelFormats.Bgra32, null, px, stride);
        res.Freeze();
        return res;
    }
}
