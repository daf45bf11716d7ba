/*
 * Parses and formats the image parameters held in a text record, and wraps such a record as an
 * image shape. The parameters follow the first comma of the text; FileName reads the name that
 * sits between a fixed prefix and that comma. Setup parses the parameters into Info and takes the
 * image bytes, GetImage decodes and caches them, and Set draws the image, or a cropped part of it,
 * rotated and placed at the record's start point. Clipboard and file export reuse the same decoded
 * image or raw bytes.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using JwFile;
using System.IO;

namespace JwViewer.Shape
{
    /// <summary>
    /// Holds the parameters of an image: width, height, crop offsets X and Y, a value R, angle A in
    /// degrees, and an optional tint colour, which T marks as present.
    /// </summary>
    public class ImageInfo
    {
        public double   W = 0;
        public double   H = 0;
        public double   X = 0;
        public double   Y = 0;
        public double   R = 1;
        public double   A = 0;
        public Color    RGB = Color.FromRgb(0,0,0);
        public bool     T = false;

        /// <summary>
        /// Reads comma-separated numbers by position. Every field except RGB is reset first, and
        /// any field that is not a number returns false with the earlier fields already set.
        /// </summary>
        public bool Parse(string prm)
        {
            string[] splits = prm.Split(',');
            if (splits.Length < 1)
                return false;
            W = H = X = Y = A = 0;
            R = 1;
            T = false;
            for (int i = 0; i < splits.Length; ++i)
            {
                // With more than eight fields, reaching index 6 reads fields 6 to 8 as bytes for
                // the tint colour and ends the parse there, so fields after the eighth are
                // ignored.
                if (6 <= i && 8 < splits.Length)
                {
                    byte r, g, b;
                    if (byte.TryParse(splits[6], out r) &&
                        byte.TryParse(splits[7], out g) &&
                        byte.TryParse(splits[8], out b))
                    {
                        RGB = Color.FromRgb(r, g, b);
                        T = true;
                        return true;
                    }
                    return false;
                }
                double d;
                if (!double.TryParse(splits[i], out d))
                    return false;
                switch (i)
                {
                case 0:
                    // A single value sets both width and height: "50" gives a 50 by 50 image
                    // unless field 1 follows.
                    W = H = d;
                    break;
                case 1:
                    H = d;
                    break;
                case 2:
                    X = d;
                    break;
                case 3:
                    Y = d;
                    break;
                case 4:
                    R = d;
                    break;
                case 5:
                    A = d;
                    break;
                }
            }
            return true;
        }
        public string Data
        {
            get
            {
                return string.Format("{0},{1},{2},{3},{4},{5}",
                    W, H, X, Y, R, A);
            }
        }
        /// <summary>
        /// Appends the tint's red, green and blue values after the six numeric fields, which is the
        /// layout Parse reads back.
        /// </summary>
        public string DataRGB
        {
            get
            {
                return string.Format("{0},{1},{2},{3}",
                    Data,
                    RGB.R, RGB.G, RGB.B);
            }
        }
        public string Param
        {
            get
            {
                // The colour part is written only when a tint was parsed, so parameters without a
                // tint stay six fields long.
                return T == true ? DataRGB : Data;
            }
        }

        /// <summary>
        /// Builds the text that FileName and Parse take apart again: the prefix and the file name,
        /// then a comma, then the parameters.
        /// </summary>
        public string ImageKey(string file)
        {
            return "^@BM%temp%" + file + "," + Param;
        }
    }
    public class JwwImageShape : JwShape
    {
        private JwwMoji         m_Data;
        /// <summary>
        /// The raw image bytes, kept for saving as they are; m_Image caches their decoded form.
        /// </summary>
        private byte[]          m_Bytes = null;
        private BitmapImage     m_Image = null;
        /// <summary>
        /// Filled from the record text by Setup; until it is set, Set draws nothing and GetImage
        /// skips the tint.
        /// </summary>
        public ImageInfo        Info = null;

        public Rect GetBounds()
        {
            ImageInfo info = Parse(m_Data.Text);
            if (info == null)
                return Rect.Empty;

            Rect bounds = new Rect(
                new Point(m_Data.Start_x, -m_Data.Start_y - info.H),
                new Size(info.W, info.H));
            return Helpers.GetBoundsRect(
                bounds, bounds.BottomLeft,
                -(Helpers.DegToRad(info.A)),
                1, 1);
        }
        /// <summary>
        /// Setting new bytes clears the cached image, so the next GetImage decodes them again.
        /// </summary>
        public byte[] Bytes
        {
            get {
                return m_Bytes;
            }
            set {
                m_Bytes = value;
                m_Image = null;
            }
        }
        public string FileName
        {
            get {
                // Expects the text before the first comma to begin with the prefix that ImageKey
                // writes, and strips that many characters without checking them:
                // "^@BM%temp%a.bmp,100" gives "a.bmp".
                return m_Data.Text.Split(',')[0].Substring("^@BM%temp%".Length);
            }
        }

        public JwwImageShape(JwwMoji data)
        {
            m_Data = data;
            m_Bounds = GetBounds();
            // Combined layer index: group times 16 plus layer.
            m_Layer = m_Data.GLayer * 16 + m_Data.Layer;
            m_Color = m_Data.PenColor;
            LayerData.SetDataBit(m_Layer);
        }
        public JwwImageShape(JwcMoji data)
        {
            m_Data = new JwwMoji(data);
            m_Bounds = GetBounds();
            m_Layer = m_Data.GLayer * 16 + m_Data.Layer;
            m_Color = m_Data.PenColor;
            LayerData.SetDataBit(m_Layer);
        }

        public override string ToString()
        {
            return m_Data.ToString();
        }
        public override string Attrib()
        {
            return m_Data.AttribStr();
        }
        public override string Simple()
        {
            return string.Format("{0}:{1:F3},{2:F3}",
                m_Data.Text,
                m_Data.Start_x, m_Data.Start_y);
        }
        public override string Detail()
        {
            return string.Format("Start:{0},{1} End:{2},{3} Text:{4}",
                m_Data.Start_x, m_Data.Start_y,
                m_Data.End_x, m_Data.End_y,
                m_Data.Text);
        }

        public override JwwData CreateJwwData()
        {
            // Written as a text record is: a copy, less the JWC offset in a JWC drawing.
            return new JwwTextShape(m_Data).CreateJwwData();
        }

        /// <summary>
        /// Decodes only once for each set of bytes. OnLoad reads the whole stream during EndInit,
        /// and Freeze makes the bitmap read-only. A tinted copy is made on every call and is not
        /// cached.
        /// </summary>
        public ImageSource GetImage()
        {
            if (m_Image == null && Bytes != null)
            {
                MemoryStream ms = new MemoryStream(Bytes);
                m_Image = new BitmapImage();
                m_Image.BeginInit();
                m_Image.CacheOption = BitmapCacheOption.OnLoad;
                m_Image.StreamSource = ms;
                m_Image.EndInit();
                m_Image.Freeze();
            }
            if (Info == null)
                return m_Image;
            if (!Info.T)
                return m_Image;
            return ControlLibrary.ImageConv.ColorConvert(m_Image, Info.RGB);
        }
        /// <summary>
        /// Renders the image at 96 DPI into a Pbgra32 bitmap sized by its width and height, cut
        /// down to whole numbers, and places that bitmap on the clipboard. It returns false only
        /// when there is no image.
        /// </summary>
        public bool CopyToClipboard()
        {
            ImageSource image = GetImage();
            if (image == null)
                return false;
            double width = image.Width;
            double height = image.Height;

            DrawingVisual visual = new DrawingVisual();
            using (DrawingContext dc = visual.RenderOpen())
            {
                dc.DrawImage(image, new Rect(0, 0, width, height));
            }
            RenderTargetBitmap bitmap = new RenderTargetBitmap(
                (int)width,
                (int)height,
                96, // 横解像度
                96, // 縦解像度
                PixelFormats.Pbgra32 // DefaultはPbgra32とのこと
            );
            bitmap.Render(visual);
            Clipboard.SetImage(bitmap);
            return true;
        }
        /// <summary>
        /// Writes the raw bytes unchanged. The stream wraps m_Bytes with a public buffer, so
        /// GetBuffer returns that same array. Any exception results in false.
        /// </summary>
        public bool SaveFile(string filename)
        {
            if (m_Bytes == null)
                return false;
            try
            {
                MemoryStream ms = new MemoryStream(m_Bytes,
                    0, m_Bytes.Length,
                    false, true);
                File.WriteAllBytes(filename, ms.GetBuffer());
                return true;
            }
            catch { }
            return false;
        }
        /// <summary>
        /// Returns null when the text has no comma or the parameters after the first comma fail to
        /// parse.
        /// </summary>
        public static ImageInfo Parse(string text)
        {
            int index = text.IndexOf(',');
            if (index < 0)
                return null;
            ImageInfo info = new ImageInfo();
            if (!info.Parse(text.Substring(index + 1)))
                return null;
            return info;
        }
        /// <summary>
        /// Parses Info only once, and returns false without storing any bytes when the text cannot
        /// be parsed. It has to succeed before Set can draw anything.
        /// </summary>
        public bool Setup(MemoryStream ms)
        {
            if (Info == null)
            {
                Info = Parse(m_Data.Text);
            }
            if (Info == null)
                return false;

            // ToArray copies the stream's length only, so no unused capacity is kept as image bytes.
            Bytes = ms.ToArray();

            return true;
        }
        
        /// <summary>
        /// Draws nothing without decoded bytes or parsed parameters. The image fills a W by H
        /// rectangle whose bottom-left corner sits at the record's start point.
        /// </summary>
        public void Set(DrawingContext dc, TransformGroup parent)
        {
            ImageSource image = GetImage();
            if (image == null)
                return;

            if (Info == null)
                return;

            // Any parent transform goes first in the group, and the rotation by -A degrees and the
            // move to the flipped start point are appended after it.
            TransformGroup group = new TransformGroup();
            if (parent != null)
            {
                group.Children.Add(parent);
            }
            double x = 0;
            double y = 0;
            double width = image.Width;
            double scaleW = Info.W;
            double scaleH = Info.H;
            // X and Y are measured in multiples of the image width, and W and H are percentages of
            // that width. For an image 200 wide and 100 high, down is 0.5, and X 0.1, Y 0.1 and H
            // 20 give a crop origin of x 20, y (0.5-0.3)*200 = 40, with a crop height of 40.
            double down = image.Height / image.Width;
            if (0 <= Info.X &&
                0 <= Info.Y)
            {
                x = Info.X * width;
                if (0 < Info.Y)
                {
                    y = (down - (((scaleH / 100) + Info.Y)))* width;
                }
                else
                {
                    y = 0;
                }
            }
            else
            {
                // A negative X or Y draws nothing at all, not even the selection outline.
                return;
            }
            group.Children.Add(new RotateTransform(-Info.A));
            group.Children.Add(new TranslateTransform(m_Data.Start_x, -m_Data.Start_y));
            dc.PushTransform(group);

            // The rectangle's bottom edge lies on the local origin, which matches the extent that
            // GetBounds computes.
            Rect bounds = new Rect(0, -Info.H, Info.W, Info.H);

            bool fDrawWhole = true;
            if (DrawContext.Select == true)
            {
                // In selection mode only a red outline is drawn. The pen width is divided by the
                // view scale so that the line stays the same thickness on screen.
                dc.DrawRectangle(null, new Pen(Brushes.Red, 0.5 / DrawContext.Scale), bounds);
                fDrawWhole = false;
            }
            else
            {
                // A crop is attempted only when an offset is positive. If the crop throws,
                // fDrawWhole stays true and the whole image is drawn instead.
                if (0 < x || 0 < y)
                {
                    Rect cut = new Rect(
                        x, y,
                        scaleW / 100 * width,
                        scaleH / 100 * width);

                    BitmapSource bmp = image as BitmapSource;
                    if (bmp != null)
                    {
                        try
                        {
                            CroppedBitmap cBmp = new CroppedBitmap(bmp, new Int32Rect(
                                (int)cut.X, (int)cut.Y, (int)cut.Width, (int)cut.Height));

                            dc.DrawImage(cBmp, bounds);
                            fDrawWhole = false;
                        }
                        catch { }
                    }
                }
            }
            if (fDrawWhole == true)
            {
                dc.DrawImage(image, bounds);
            }
            dc.Pop();
        }
    }
}
