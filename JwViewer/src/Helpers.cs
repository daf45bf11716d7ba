using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;

namespace JwViewer
{
    /// <summary>
    /// Geometry and text helpers of the shapes. Drawing coordinates have Y negated (file Y grows
    /// upward, screen Y downward), so angles given here in drawing coordinates are negated too.
    /// Angles are radians unless a name says degrees.
    /// </summary>
    public static class Helpers
    {
        private const double EPS = 1.0e-6;

        /// <summary>
        /// A Shift-JIS single-byte character: ASCII or half-width katakana.
        /// </summary>
        public static bool IsHalfWidth(char c)
        {
            return c < 0x80 || ('\uFF61' <= c && c <= '\uFF9F');
        }
        public static double DegToRad(double deg)
        {
            return deg / 180.0 * Math.PI;
        }
        /// <summary>
        /// Dividing by PI first keeps +-2 PI exactly +-360.
        /// </summary>
        public static double RadToDeg(double rad)
        {
            return rad / Math.PI * 180.0;
        }
        public static Point Rotate(Point p, Point center, double angle)
        {
            Point v = Rotate(new Point(p.X - center.X, p.Y - center.Y), angle);
            return new Point(center.X + v.X, center.Y + v.Y);
        }
        public static Point Rotate(Point v, double angle)
        {
            double cos = Math.Cos(angle);
            double sin = Math.Sin(angle);
            return new Point(v.X * cos - v.Y * sin, v.X * sin + v.Y * cos);
        }
        public static Point Add(Point a, Point b)
        {
            return new Point(a.X + b.X, a.Y + b.Y);
        }

        /// <summary>
        /// Sheet size in mm, landscape, for the header's paper code: 0-4 = A0-A4, 8-11 = 2A-5A,
        /// 12-14 = the 10 m, 50 m and 100 m sheets (taken in A proportion). Other codes give A4.
        /// </summary>
        public static Size GetPaperSize(int zumen)
        {
            double[] widths = { 1189, 841, 594, 420, 297, 0, 0, 0, 1682, 2378, 3364, 4756, 10000, 50000, 100000 };
            double w = (0 <= zumen && zumen < widths.Length && 0 < widths[zumen]) ? widths[zumen] : 297;
            return new Size(w, Math.Round(w / Math.Sqrt(2)));
        }
        /// <summary>
        /// A Win32 COLORREF is 0x00BBGGRR.
        /// </summary>
        public static Color ColorRefToColor(int colorref)
        {
            return Color.FromRgb((byte)(colorref & 0xFF), (byte)((colorref >> 8) & 0xFF), (byte)((colorref >> 16) & 0xFF));
        }

        public static bool RealEQ(double a, double b)
        {
            return Math.Abs(a - b) < EPS;
        }
        public static bool RealEQ(Point a, Point b)
        {
            return RealEQ(a.X, b.X) && RealEQ(a.Y, b.Y);
        }

        // 境界 ========================================
        public static void RectBounds(StreamGeometryContext ctx, Rect r)
        {
            if (r.IsEmpty)
                return;
            ctx.BeginFigure(r.TopLeft, false, true);
            ctx.PolyLineTo(new[] { r.TopRight, r.BottomRight, r.BottomLeft }, true, false);
        }
        public static Rect GetBounds(JwFile.JwwSen? line)
        {
            if (line == null)
                return Rect.Empty;
            return new Rect(new Point(line.Start_x, -line.Start_y), new Point(line.End_x, -line.End_y));
        }
        /// <summary>
        /// A point is drawn as a dot of radius 0.5, so its box holds that dot.
        /// </summary>
        public static Rect GetBounds(JwFile.JwwTen? pt)
        {
            if (pt == null)
                return Rect.Empty;
            return new Rect(pt.Start_x - 0.5, -pt.Start_y - 0.5, 1, 1);
        }
        /// <summary>
        /// The text frame, turned by the text angle. With hide, a hidden (setting) text has no frame.
        /// </summary>
        public static Rect GetBounds(JwFile.JwwMoji? text, bool hide)
        {
            if (text == null || (hide && text.HideText))
                return Rect.Empty;
            return DrawText(text, null, null, null);
        }
        public static Rect GetPolyBounds(Point[] pts)
        {
            Rect r = Rect.Empty;
            foreach (Point p in pts)
                r.Union(p);
            return r;
        }
        /// <summary>
        /// Corners of r scaled by sx, sy and turned by angle about pivot, in polygon order
        /// (top-left, top-right, bottom-right, bottom-left).
        /// </summary>
        public static Point[] GetAreaRect(Rect r, Point pivot, double angle, double sx, double sy)
        {
            if (r.IsEmpty)
                return new[] { pivot, pivot, pivot, pivot };
            return new[] { r.TopLeft, r.TopRight, r.BottomRight, r.BottomLeft }
                .Select(p => Rotate(new Point(pivot.X + (p.X - pivot.X) * sx, pivot.Y + (p.Y - pivot.Y) * sy), pivot, angle))
                .ToArray();
        }
        public static Rect GetBoundsRect(Rect r, Point pivot, double angle, double sx, double sy)
        {
            return r.IsEmpty ? Rect.Empty : GetPolyBounds(GetAreaRect(r, pivot, angle, sx, sy));
        }
        /// <summary>
        /// Box of the elliptic arc (parameter angles start .. start + sweep); with solid and an inner
        /// radius mode, the inner arc of the ring is included.
        /// </summary>
        public static Rect GetEllipseArcBounds(Point c, double rx, double ry, double rotation, double start, double sweep, bool solid, double mode, bool arc)
        {
            Rect r = ArcBounds(c, rx, ry, rotation, start, sweep);
            if (solid && 0 < mode && mode < rx)
                r.Union(ArcBounds(c, mode, InnerRy(rx, ry, mode, arc), rotation, start, sweep));
            return r;
        }
        private static Rect ArcBounds(Point c, double rx, double ry, double rotation, double start, double sweep)
        {
            Rect r = new Rect(ArcPoint(c, rx, ry, rotation, start), ArcPoint(c, rx, ry, rotation, start + sweep));
            double lo = Math.Min(start, start + sweep);
            double hi = Math.Min(Math.Max(start, start + sweep), lo + 2 * Math.PI);
            double cos = Math.Cos(rotation);
            double sin = Math.Sin(rotation);
            // X and Y are extreme where their derivatives vanish: at these parameters and every
            // half turn from them.
            foreach (double t0 in new[] { Math.Atan2(-ry * sin, rx * cos), Math.Atan2(ry * cos, rx * sin) })
            {
                for (double t = t0 + Math.Ceiling((lo - t0) / Math.PI) * Math.PI; t <= hi; t += Math.PI)
                    r.Union(ArcPoint(c, rx, ry, rotation, t));
            }
            return r;
        }
        private static Point ArcPoint(Point c, double rx, double ry, double rotation, double t)
        {
            return Add(c, Rotate(new Point(rx * Math.Cos(t), ry * Math.Sin(t)), rotation));
        }
        /// <summary>
        /// Minor radius of a ring's inner ellipse whose major radius is mode: arc keeps the band
        /// width constant, otherwise the outer ellipse's proportions are kept.
        /// </summary>
        private static double InnerRy(double rx, double ry, double mode, bool arc)
        {
            return Math.Max(0, arc ? ry - (rx - mode) : ry * mode / rx);
        }

        // 図形 ========================================
        public static void DrawDot(Point c, double r, DrawingContext dc, Brush? fill, Pen? pen)
        {
            dc.DrawEllipse(fill, pen, c, r, r);
        }
        public static void Circle(StreamGeometryContext ctx, Point c, double r, bool solid, double mode)
        {
            Ellipse(ctx, c, r, r, 0, solid, mode, false);
        }
        /// <summary>
        /// A closed, fillable ellipse; with solid and an inner radius mode a second figure makes a
        /// ring under the EvenOdd fill rule.
        /// </summary>
        public static void Ellipse(StreamGeometryContext ctx, Point c, double rx, double ry, double rotation, bool solid, double mode, bool arc)
        {
            EllipseFigure(ctx, c, rx, ry, rotation);
            if (solid && 0 < mode && mode < rx)
                EllipseFigure(ctx, c, mode, InnerRy(rx, ry, mode, arc), rotation);
        }
        private static void EllipseFigure(StreamGeometryContext ctx, Point c, double rx, double ry, double rotation)
        {
            ctx.BeginFigure(ArcPoint(c, rx, ry, rotation, 0), true, true);
            ArcSegment(ctx, c, rx, ry, rotation, 0, 2 * Math.PI);
        }
        /// <summary>
        /// The arc from parameter angle start over sweep. Solid starts a filled, closed figure and
        /// leaves it open for more segments (closing draws the chord); with an inner radius mode it
        /// goes back along the inner arc, giving a ring sector.
        /// </summary>
        public static void EllipticalArc(StreamGeometryContext ctx, Point c, double rx, double ry, double rotation, double start, double sweep, bool solid, double mode, bool arc)
        {
            ctx.BeginFigure(ArcPoint(c, rx, ry, rotation, start), solid, solid);
            ArcSegment(ctx, c, rx, ry, rotation, start, sweep);
            if (solid && 0 < mode && mode < rx)
            {
                double iry = InnerRy(rx, ry, mode, arc);
                ctx.LineTo(ArcPoint(c, mode, iry, rotation, start + sweep), true, false);
                ArcSegment(ctx, c, mode, iry, rotation, start + sweep, -sweep);
            }
        }
        private static void ArcSegment(StreamGeometryContext ctx, Point c, double rx, double ry, double rotation, double start, double sweep)
        {
            // One ArcTo cannot turn a whole circle, so more than half a turn is drawn in two halves.
            int n = Math.PI < Math.Abs(sweep) ? 2 : 1;
            for (int i = 1; i <= n; i++)
            {
                ctx.ArcTo(ArcPoint(c, rx, ry, rotation, start + sweep * i / n), new Size(Math.Abs(rx), Math.Abs(ry)),
                    RadToDeg(rotation), false, 0 < sweep ? SweepDirection.Clockwise : SweepDirection.Counterclockwise, true, false);
            }
        }
        /// <summary>
        /// Random line (乱線): walks from start to end in steps of pitch / bits, where pitch is one
        /// whole pattern as a share of the segment, and sets each point amplitude to the left or
        /// right of the segment as the pattern bit of that step is 1 or 0. begin starts the figure,
        /// closed closes it, phase is the bit the walk starts with.
        /// </summary>
        public static void CreateZigZagByBits(StreamGeometryContext ctx, Point start, Point end, uint code, double amplitude, double pitch, int bits, bool begin, bool closed, int phase)
        {
            if (begin)
                ctx.BeginFigure(start, false, closed);
            Vector d = end - start;
            double step = (0 < bits) ? pitch / bits : 0;
            if (0 < step && step < 1)
            {
                Vector n = new Vector(-d.Y, d.X);
                n.Normalize();
                n *= amplitude;
                int i = phase;
                for (double t = step; t < 1; t += step, i++)
                    ctx.LineTo(start + d * t + ((((code >> (i % bits)) & 1) != 0) ? n : -n), true, false);
            }
            ctx.LineTo(end, true, false);
        }

        // 交点・距離 ========================================
        /// <summary>
        /// Crossing of the lines a1-a2 and b1-b2; parallel lines give a1 and false.
        /// </summary>
        public static (Point, bool) GetCrossPoint(Point a1, Point a2, Point b1, Point b2)
        {
            Vector da = a2 - a1;
            Vector db = b2 - b1;
            double den = Vector.CrossProduct(da, db);
            if (Math.Abs(den) < EPS * EPS)
                return (a1, false);
            return (a1 + da * (Vector.CrossProduct(b1 - a1, db) / den), true);
        }
        public static double DistancePointToSegment(Point p, Point a, Point b)
        {
            Vector ab = b - a;
            double len2 = ab.LengthSquared;
            double t = (len2 < EPS * EPS) ? 0 : Math.Clamp(((p - a) * ab) / len2, 0, 1);
            return (p - (a + ab * t)).Length;
        }
        public static bool IsPointInsidePolygon(Point p, Point[] poly)
        {
            bool inside = false;
            for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
            {
                if ((poly[i].Y > p.Y) != (poly[j].Y > p.Y) &&
                    p.X < (poly[j].X - poly[i].X) * (p.Y - poly[i].Y) / (poly[j].Y - poly[i].Y) + poly[i].X)
                    inside = !inside;
            }
            return inside;
        }
        public static double DistanceToQuadrilateral(Point p, Point a, Point b, Point c, Point d)
        {
            return Math.Min(
                Math.Min(DistancePointToSegment(p, a, b), DistancePointToSegment(p, b, c)),
                Math.Min(DistancePointToSegment(p, c, d), DistancePointToSegment(p, d, a)));
        }

        // 文字 ========================================
        /// <summary>
        /// Lays one text record out in character cells as JW_CAD does and returns its frame: a
        /// full-width character takes SizeW x SizeH, a half-width one half the width, and every
        /// advance adds the spacing (Kankaku plus modify's dbSpacing, a negative one narrows the
        /// cell). dbShrink narrows the cells along the line. Horizontal text stands on the baseline
        /// from Start, turned by Kakudo degrees; vertical text (Flag bit 32) stacks the cells
        /// downward from Start in a frame turned by Kakudo + 90, and combined characters (bKasane)
        /// of it sit side by side, centred on Start. Each glyph is scaled into its cell, or with
        /// bCenter kept in proportion and centred; bold, italic, underline and strike-out follow
        /// modify. Its special kinds have already moved and sized the piece (JwModifyString). With
        /// no drawing context only the frame is computed. substitute replaces the text.
        /// </summary>
        public static Rect DrawText(JwFile.JwwMoji m, DrawingContext? dc, string? substitute, TextModify? modify)
        {
            TextModify d = modify ?? new TextModify();
            bool vertical = (m.Flag & 32) != 0;
            bool across = !vertical || d.bKasane;
            double shrink = (0 < d.dbShrink) ? d.dbShrink : 1.0;
            double space = m.Kankaku + d.dbSpacing;
            double w = m.SizeW * (vertical ? 1 : shrink);
            double h = m.SizeH * (vertical ? shrink : 1);
            if (space < 0)
            {
                if (vertical) h += space; else w += space;
            }
            double gap = Math.Max(space, 0);

            var cells = new List<(string s, Rect r)>();
            double pos = 0;
            foreach (Rune rune in (substitute ?? m.Text ?? string.Empty).EnumerateRunes())
            {
                string s = rune.ToString();
                double half = IsHalfWidth(s[0]) ? 0.5 : 1.0;
                double size = Math.Max(0, (across ? w : h) * half);
                cells.Add((s, across ? new Rect(pos, vertical ? 0 : -h, size, Math.Max(0, h)) : new Rect(0, pos, Math.Max(0, w), size)));
                pos += ((across ? w : h) + gap) * half;
            }
            if (0 == cells.Count)
                return Rect.Empty;
            Rect frame = Rect.Empty;
            foreach (var cell in cells)
                frame.Union(cell.r);
            Matrix mx = Matrix.Identity;
            if (vertical && across)
                mx.Translate(-frame.Width / 2, 0);
            mx.Rotate(-(vertical ? m.Kakudo + 90 : m.Kakudo));
            mx.Translate(m.Start_x, -m.Start_y);

            if (dc != null)
            {
                Brush brush = DrawContext.PenBrush(m.PenColor);
                string font = string.IsNullOrEmpty(m.FontName) ? "ＭＳ ゴシック" : m.FontName.TrimStart('@');
                Typeface face = new Typeface(new FontFamily(font),
                    d.bItalics ? FontStyles.Italic : FontStyles.Normal,
                    d.bBold ? FontWeights.Bold : FontWeights.Normal, FontStretches.Normal);
                dc.PushTransform(new MatrixTransform(mx));
                foreach (var (s, r) in cells)
                {
                    if (string.IsNullOrWhiteSpace(s) || 0 == r.Width || 0 == r.Height)
                        continue;
                    // Laid out at 100 and scaled down, so small sizes keep their shapes.
                    FormattedText ft = new FormattedText(s, CultureInfo.GetCultureInfo("ja-JP"), FlowDirection.LeftToRight, face, 100, brush, 1.0);
                    double fw = Math.Max(ft.WidthIncludingTrailingWhitespace, 1);
                    double sy = r.Height / ft.Height;
                    double sx = d.bCenter ? Math.Min(sy, r.Width / fw) : r.Width / fw;
                    dc.PushTransform(new MatrixTransform(sx, 0, 0, sy, r.X + (r.Width - fw * sx) / 2, r.Y));
                    dc.DrawText(ft, new Point(0, 0));
                    dc.Pop();
                }
                Pen pen = new Pen(brush, Math.Max(0, Math.Min(w, h)) * 0.05);
                // Underline below horizontal text and right of vertical text; strike-out through the middle.
                if (d.bUnderLine)
                    dc.DrawLine(pen, across ? frame.BottomLeft : frame.TopRight, frame.BottomRight);
                if (d.bStrikeOut)
                    dc.DrawLine(pen,
                        across ? new Point(frame.Left, frame.Top + frame.Height / 2) : new Point(frame.Left + frame.Width / 2, frame.Top),
                        across ? new Point(frame.Right, frame.Top + frame.Height / 2) : new Point(frame.Left + frame.Width / 2, frame.Bottom));
                dc.Pop();
            }
            return Rect.Transform(frame, mx);
        }
    }
}
