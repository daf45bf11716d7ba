/*
 * Holds the drawing settings for the file being viewed. Each of the four constructors takes one
 * header kind and records the format, version, memo, paper size and writing scale in static
 * properties, then builds the pen color map and the dash pattern table. Because those properties
 * and tables are static, constructing a new DrawContext replaces them for every caller, who then
 * reads them through PenColor, PenBrush, ConvertColor and RandomLine. Line patterns in a JWW
 * header are bit masks that CreateDashStyle turns into WPF dash arrays, while other formats keep
 * built-in patterns. Color setup may ask the user, through a message box, whether to adopt the
 * file's background color.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace JwViewer
{
    /// <summary>
    /// Settings for one random-line slot. SetLinetypeTable sets defaults, and a JWW header replaces
    /// them with its LType_Rnd, RandSenWide_Rnd and TokushuSenPich_Rnd entries.
    /// </summary>
    public class RandomLine
    {
        public uint code;
        public int wide;
        public int pitch;
    }

    public class DrawContext
    {
        /// <summary>
        /// Only the header that matches the constructor used is set, and the other three stay null.
        /// The methods below test m_JwwHeader for null to tell whether JWW data is present.
        /// </summary>
        private JwFile.JwwHeader m_JwwHeader;
        private JwFile.JwcHeader m_JwcHeader;
        private JwFile.JwsHeader m_JwsHeader;
        private JwFile.JwkHeader m_JwkHeader;
        /// <summary>
        /// Static, so the block list is shared by every instance and is not tied to one
        /// DrawContext.
        /// </summary>
        private static List<JwViewer.Shape.JwBlockEntity> _BlockEntities = new List<JwViewer.Shape.JwBlockEntity>();
        public static uint Version { get; private set; }

        /// <summary>
        /// Maps a pen number to a color. Keys 0-9 (0-10 for JWC and JWK) hold the standard pens,
        /// and SXF_BASE plus 0-16 hold the SXF pens; SetBackColor fills it.
        /// </summary>
        private static Dictionary<int, Color> s_ColorMap = new Dictionary<int, Color>();
        /// <summary>
        /// Standard pen colors used when no JWW header supplies PenColor. Entry 0 is not used as
        /// is, because SetBackColor maps pen 0 to the background.
        /// </summary>
        private static Color[] DefColor = new Color[]
        {
            Color.FromRgb(0, 0, 0),
            Color.FromRgb(0, 192, 192),
            Color.FromRgb(255, 255, 255),
            Color.FromRgb(0, 192, 0),
            Color.FromRgb(192, 192, 0),
            Color.FromRgb(192, 0, 192),
            Color.FromRgb(0, 0, 255),
            Color.FromRgb(0, 128, 128),
            Color.FromRgb(255, 0, 128),
            Color.FromRgb(192, 192, 192),
        };
        /// <summary>
        /// SXF pen colors used without a JWW header, stored under keys 100 to 116.
        /// </summary>
        private static Color[] DefColorSXF = new Color[]
        {
            Color.FromRgb(0, 0, 0),
            Color.FromRgb(0, 0, 0),
            Color.FromRgb(255, 0, 0),
            Color.FromRgb(0, 255, 0),
            Color.FromRgb(0, 0, 255),
            Color.FromRgb(255, 255, 0),
            Color.FromRgb(255, 0, 255),
            Color.FromRgb(0, 255, 255),
            Color.FromRgb(255, 255, 255),
            Color.FromRgb(192, 0, 128),
            Color.FromRgb(192, 128, 64),
            Color.FromRgb(255, 128, 0),
            Color.FromRgb(128, 192, 128),
            Color.FromRgb(0, 128, 255),
            Color.FromRgb(128, 64, 255),
            Color.FromRgb(192, 192, 192),
            Color.FromRgb(128, 128, 128),
        };
        private const int SXF_BASE = 100;
        /// <summary>
        /// Dash pattern by line style number. Keys 2-9 and 16-19 are always filled; keys 31-46 are
        /// filled only from a JWW header.
        /// </summary>
        private static Dictionary<int, DashStyle> s_Linetype = new Dictionary<int, DashStyle>();
        private static RandomLine[] s_RandomLine = new RandomLine[5];
        /// <summary>
        /// Pen widths that PenColor picks by width 1-8; larger widths wrap around.
        /// </summary>
        private static double[] s_LineWidth = new double[] { 0.18, 0.35, 0.50, 0.70, 1.00, 1.20, 1.30, 1.40 };

        public static List<JwViewer.Shape.JwBlockEntity> BlockEntities { get { return _BlockEntities; } }
        public JwFile.JwcHeader JwcHeader { get { return m_JwcHeader; } }
        public static JwType JwType { get; private set; } = JwViewer.JwType.UNKNOWN;
        public static Color BackColor { get; set; } = Colors.White;
        public static double Scale { get; set; } = 4.0;
        public static double BoxDraw { get; set; } = 1.0;
        public static Matrix DrawBound { get; set; } = Matrix.Identity;
        public static string FilePath { get; set; } = string.Empty;
        public static string Memo { get; private set; } = string.Empty;
        public static int DrawTime { get; private set; } = 0;
        public static VisualHost Host { get; private set; } = null;
        public static bool Select { get; set; } = false;
        public static Size PaperSize { get; set; } = new Size(100, 100);
        public static double WriteScale { get; private set; } = 1.0;

        /// <summary>
        /// For JWW, WriteGLay % 16 picks the scale: a WriteGLay of 0x35 reads Scales[5].
        /// </summary>
        public DrawContext(JwFile.JwwHeader header, VisualHost host)
        {
            JwType = JwViewer.JwType.JWW;
            Host = host;

            m_JwwHeader = header;
            Version = header.Version;

            Memo = header.Memo;
            DrawTime = header.DrawTime;
            PaperSize = Helpers.GetPaperSize( header.Zumen);
            WriteScale = header.Scales[header.WriteGLay % 16];

            // Both table builders read m_JwwHeader, so it must be assigned before these calls.
            SetColorTable();
            SetLinetypeTable();
        }

        /// <summary>
        /// A JWS header supplies only the version. Memo and draw time are cleared, paper size uses
        /// code 4 and scale is 1, and m_JwwHeader stays null, so the default colors and patterns
        /// apply.
        /// </summary>
        public DrawContext(JwFile.JwsHeader header, VisualHost host)
        {
            JwType = JwViewer.JwType.JWS;
            Host = host;

            m_JwsHeader = header;
            Version = header.Version;

            Memo = "";
            DrawTime = 0;
            PaperSize = Helpers.GetPaperSize(4);
            WriteScale = 1.0;

            SetColorTable();
            SetLinetypeTable();
        }

        /// <summary>
        /// JWC keeps the scale index in the upper four bits: a WriteGLay of 0x35 gives (0x35
        /// &gt;&gt; 4) &amp; 0x0f = 3, so Scales[3]. Version is set to 0.
        /// </summary>
        public DrawContext(JwFile.JwcHeader header, VisualHost host)
        {
            JwType = JwViewer.JwType.JWC;
            Host = host;

            m_JwcHeader = header;
            Version = 0;

            Memo = header.Memo;
            DrawTime = 0;
            PaperSize = Helpers.GetPaperSize( header.Zumen);
            WriteScale = header.Scales[(header.WriteGLay >> 4) & 0x0f];

            SetColorTable();
            SetLinetypeTable();
        }

        /// <summary>
        /// JWK is set up like JWS: no memo, paper code 4, scale 1 and version 0, with default
        /// colors and patterns.
        /// </summary>
        public DrawContext(JwFile.JwkHeader header, VisualHost host)
        {
            JwType = JwViewer.JwType.JWK;
            Host = host;

            m_JwkHeader = header;
            Version = 0;

            Memo = "";
            DrawTime = 0;
            PaperSize = Helpers.GetPaperSize(4);
            WriteScale = 1.0;

            SetColorTable();
            SetLinetypeTable();
        }

        /// <summary>
        /// Rebuilds the static line tables. Returns true only when a JWW header overwrote the
        /// built-ins, and false when the built-ins remain.
        /// </summary>
        public bool SetLinetypeTable()
        {
            // The built-in patterns and random-line settings are filled anew for each file, so no
            // pattern of a file read earlier stays; a JWW header then overwrites the entries.
            s_Linetype.Clear();
            if (
                0 == s_Linetype.Count
            ) {
                s_Linetype[2] = new DashStyle( new double[] { 2.4, 3.2 }, 1.2);
                s_Linetype[3] = new DashStyle( new double[] { 4.8, 6.4 }, 2.4);
                s_Linetype[4] = new DashStyle( new double[] { 7.2, 3.2 }, 3.6);
                s_Linetype[5] = new DashStyle( new double[] { 12.0, 3.2, 2.4, 3.2 }, 6.0);
                s_Linetype[6] = new DashStyle( new double[] { 31.2, 3.2, 2.4, 3.2 }, 15.6);
                s_Linetype[7] = new DashStyle( new double[] { 9.6, 3.2, 1.2, 3.2, 1.2, 3.2 }, 4.8);
                s_Linetype[8] = new DashStyle( new double[] { 28.8, 3.2, 1.2, 3.2, 1.2, 3.2 }, 14.4);
                s_Linetype[9] = new DashStyle( new double[] { 1.2, 4.8 }, 0.6);

                s_Linetype[16] = new DashStyle( new double[] { 62.4, 6.4, 4.8, 6.4 }, 31.2);
                s_Linetype[17] = new DashStyle( new double[] { 57.6, 6.4, 2.4, 6.4, 2.4, 6.4 }, 28.8);
                s_Linetype[18] = new DashStyle( new double[] { 72.0, 6.4 }, 36.0);
                s_Linetype[19] = new DashStyle( new double[] { 144.0, 12.8 }, 72.0);

                s_RandomLine[0] = new RandomLine(){
                    code = 0xccb2_b32a,
                    wide = 1,
                    pitch = 3,
                };
                s_RandomLine[1] = new RandomLine(){
                    code = 0xccb2_b32a,
                    wide = 1,
                    pitch = 4,
                };
                s_RandomLine[2] = new RandomLine(){
                    code = 0xccb2_b32a,
                    wide = 2,
                    pitch = 5,
                };
                s_RandomLine[3] = new RandomLine(){
                    code = 0xccb2_b32a,
                    wide = 2,
                    pitch = 6,
                };
                s_RandomLine[4] = new RandomLine(){
                    code = 0xccb2_b32a,
                    wide = 2,
                    pitch = 7,
                };
            }

            // Only JWW files carry line types, so other formats keep the built-in patterns.
            if (null == m_JwwHeader)
                return false;

            // JWW LType entries 0-7 become styles 2-9.
            for (var i = 0; i < 8; i++) {
                s_Linetype[i + 2] = CreateDashStyle(
                    m_JwwHeader.LType[i],
                    (int)m_JwwHeader.TokushuSenUintDot[i],
                    (int)m_JwwHeader.TokushuSenPich[i]
                );
            }

            // The four _Double entries become styles 16-19.
            for (var i = 0; i < 4; i++)
            {
                s_Linetype[i + 16] = CreateDashStyle(
                    m_JwwHeader.LType_Double[i],
                    (int)m_JwwHeader.TokushuSenUintDot_Double[i],
                    (int)m_JwwHeader.TokushuSenPich_Double[i]
                );
            }

            // SXF entries 1-16 become styles 31-46; entry 0 is not read.
            for (var i = 1; i <= 16; i++)
            {
                s_Linetype[i + 30] = CreateDashStyle(
                    m_JwwHeader.LType_SXF[i],
                    (int)m_JwwHeader.TokushuSenUintDot_SXF[i],
                    (int)m_JwwHeader.TokushuSenPich_SXF[i]
                );
            }

            // All five random-line slots are replaced from the header.
            for (var i = 0; i < 5; i++)
            {
                s_RandomLine[i] = new RandomLine(){
                    code = m_JwwHeader.LType_Rnd[i],
                    wide = (int)m_JwwHeader.RandSenWide_Rnd[i],
                    pitch = (int)m_JwwHeader.TokushuSenPich_Rnd[i],
                };
            }

            return true;
        }

        /// <summary>
        /// Turns the low L bits of D into a WPF dash style, where runs of 1 bits are dashes and
        /// runs of 0 bits are gaps. P scales the lengths.
        /// </summary>
        public static DashStyle CreateDashStyle(uint D, int L, int P)
        {
            // A slot with no width or pitch (0 in an unset slot) has no pattern and draws solid.
            if (L < 1 || 32 < L || P < 1)
                return DashStyles.Solid;

            // Bits are read from bit L-1 down to bit 0: D = 0b1100 with L = 4 gives [1,1,0,0].
            var bits = Enumerable.Range(0, L)
                .Select(i => (D >> (L - 1 - i)) & 1)
                .ToList();

            // Collects the run lengths of equal bits, so [1,1,0,0] becomes [2,2].
            var dashes = new List<double>();
            uint current = bits[0];
            int count = 1;
            for (int i = 1; i < bits.Count; i++)
            {
                if (bits[i] == current)
                {
                    count++;
                }
                else
                {
                    dashes.Add(count);
                    current = bits[i];
                    count = 1;
                }
            }
            dashes.Add(count);

            int n = dashes.Count;
            // An odd run count means the first and last runs hold the same bit, and the pattern
            // repeats, so they join: [1,1,0,1,1] gives [2,1,2], then [4,1].
            if (n > 2 && (n % 2) != 0)
            {
                // Merge last into first, drop last
                dashes[0] += dashes.Last();
                dashes.RemoveAt(n - 1);
            }

            // A leading 0 would make the first entry a gap. WPF dash arrays start with a dash, so
            // reversing the list puts an on-run first.
            if (bits[0] == 0 && dashes.Count > 0)
                dashes.Reverse();

            // Dashes are scaled by 1.2·P and gaps by 1.6·P. With [2,2] and P = 1 this gives 2.4
            // and 3.2 with offset 1.2, the same numbers as built-in style 2.
            double unit1 = 1.2 * P;
            double unit2 = 1.6 * P;

            for (int i = 0; i < dashes.Count; i++)
                dashes[i] = (i % 2 == 0) ? dashes[i] * unit1 : dashes[i] * unit2;

            // The offset shifts the pattern start by half of the first dash.
            double offset = dashes[0] / 2.0;
            return new DashStyle(dashes, offset);
        }

        /// <summary>
        /// Builds a pen from PenBrush, a width from s_LineWidth and a dash style by number. A width
        /// of 0 or less gives 0.18, width 3 gives 0.50, and width 9 wraps to 0.18.
        /// </summary>
        public static Pen PenColor(int no, int style, int width = 1)
        {
            var brush = PenBrush(no);
            var wd = s_LineWidth[(0 >= width ? 0 : (width - 1)) % 8];
            var pen = new Pen(brush, wd);

            // Styles 2-9 and 16-19 are indexed directly because SetLinetypeTable, run by every
            // constructor, always fills them. Other numbers, such as 31-46, are looked up and fall
            // back to solid.
            pen.DashStyle = style switch {
                1 => DashStyles.Solid,
                2 => s_Linetype[2],
                3 => s_Linetype[3],
                4 => s_Linetype[4],
                5 => s_Linetype[5],
                6 => s_Linetype[6],
                7 => s_Linetype[7],
                8 => s_Linetype[8],
                9 => s_Linetype[9],

                16 => s_Linetype[16],
                17 => s_Linetype[17],
                18 => s_Linetype[18],
                19 => s_Linetype[19],

                _ => s_Linetype.TryGetValue(style, out DashStyle ds) ? ds : DashStyles.Solid,
            };

            return pen;
        }

        /// <summary>
        /// no % 5 picks the slot, so no = 7 reads slot 2.
        /// </summary>
        public static RandomLine RandomLine(int no)
        {
            return s_RandomLine[no % 5];
        }

        /// <summary>
        /// While Select is true every pen is red, whatever its number. Otherwise each call makes a
        /// new brush.
        /// </summary>
        public static Brush PenBrush(int pen)
        {
            return Select ? Brushes.Red : new SolidColorBrush(ConvertColor(pen));
        }

        public static Color ConvertColor(int pen)
        {
            // Pen numbers missing from the map draw black.
            return s_ColorMap.GetValueOrDefault(pen, Colors.Black);
        }

        /// <summary>
        /// Fills s_ColorMap for the given background. Pen 0 takes the background color, and any
        /// other pen equal to the background is replaced by what
        /// ControlLibrary.ColorCheck.chooseTextColor returns for it.
        /// </summary>
        public void SetBackColor(Color bak)
        {
            BackColor = bak;
            if (JwViewer.JwType.JWW == JwType || JwViewer.JwType.JWS == JwType) {
                for (int i = 0; i < 10; i++) {
                    var col = (null == m_JwwHeader) ? DefColor[i] : Helpers.ColorRefToColor((int)m_JwwHeader.PenColor[i]);
                    if (0 < i && col == bak)
                        col = ControlLibrary.ColorCheck.chooseTextColor(col);
                    s_ColorMap[i] = (0 < i) ? col : bak;
                }

                // This loop has no exception for index 0, so SXF entry 0 is kept as a pen color
                // and is replaced only when it equals the background.
                for (int i = 0; i < DefColorSXF.Length; i++)
                {
                    var col = (null == m_JwwHeader) ? DefColorSXF[i] : Helpers.ColorRefToColor((int)m_JwwHeader.PenColor_SXF[i]);
                    if (col == bak)
                        col = ControlLibrary.ColorCheck.chooseTextColor(col);
                    s_ColorMap[i + SXF_BASE] = col;
                }
            }
            else {
                // JWC and JWK use this eleven-color table, which gives pen 10 an entry that JWW
                // and JWS lack.
                Color[] col = new Color[] {
                    Color.FromRgb(  0,   0,   0),
                    Color.FromRgb(  0, 192, 192),
                    Color.FromRgb(255, 255, 255),
                    Color.FromRgb(  0, 255,   0),
                    Color.FromRgb(255, 242,   0),
                    Color.FromRgb(192,   0, 192),
                    Color.FromRgb(  0,   0, 255),
                    Color.FromRgb(  0, 128, 128),
                    Color.FromRgb(255,   0, 128),
                    Color.FromRgb(192, 192, 192),
                    Color.FromRgb(255, 128, 255),
                };
                for (int i = 0; i < col.Length; i++) {
                    var co = col[i];
                    if (0 < i && co == bak)
                        co = ControlLibrary.ColorCheck.chooseTextColor(co);
                    s_ColorMap[i] = (0 < i) ? co : bak;
                }
            }
        }

        /// <summary>
        /// Clears and rebuilds the color map. For JWW, the file's pen 0 color is proposed as the
        /// background. If it differs from the current one, the user is asked: Yes adopts it and
        /// shows it in the main window's color box, No keeps the current one. JWS has no JWW
        /// header, so col equals BackColor and no question is asked.
        /// </summary>
        public void SetColorTable()
        {
            s_ColorMap.Clear();
            if (JwViewer.JwType.JWW == JwType || JwViewer.JwType.JWS == JwType) {
                var col = (null == m_JwwHeader) ? BackColor : Helpers.ColorRefToColor((int)m_JwwHeader.PenColor[0]);
                if (col != BackColor) {
                    // The as cast yields null when the main window is not a MainWindow, which the
                    // ?. call below allows for.
                    var window = System.Windows.Application.Current.MainWindow as MainWindow;
                    var ans = ControlLibrary.MsgBox.Show( window,  JwViewer.Properties.Resources.M_BackColor, JwViewer.Properties.Resources.M_Info, MessageBoxButton.YesNo, MessageBoxImage.Question);
                    if ( ans == MessageBoxResult.No) {
                        col = BackColor;
                    } else {
                        window?.SetColorBox( col);
                    }
                }
                SetBackColor( col);
            } else {
                SetBackColor( BackColor);
            }
        }

        /// <summary>
        /// Hands the JWW header to the writer's InitHeader. For other formats it returns false and
        /// passes nothing.
        /// </summary>
        public bool CopyHead(JwFile.JwwWriter w)
        {
            if (null == m_JwwHeader)
                return false;

            w.InitHeader( m_JwwHeader);

            return true;
        }
    }
}
