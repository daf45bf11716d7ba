/*
 * Wraps a dimension record as a drawable shape made of a measuring line, its text, two auxiliary
 * lines and four points. The constructor computes the bounds, the combined layer index and the
 * colour once, and registers the layer with LayerData. Set draws every part under an optional
 * transform, and GetBounds unions the extents of the same parts. The text, summary and copy
 * members pass through to the wrapped record.
 */
using System.Windows;
using System.Windows.Media;
using JwFile;

namespace JwViewer.Shape
{
    public class JwwDimShape : JwShape
    {
        /// <summary>
        /// The wrapped dimension record, kept by reference: its parts are read both for drawing and
        /// for bounds.
        /// </summary>
        private JwwSunpou m_Data;

        /// <summary>
        /// Starts from Rect.Empty so that the first Union simply takes that part's extent, and
        /// every later part widens the rectangle.
        /// </summary>
        public Rect GetBounds()
        {
            Rect bounds = Rect.Empty;
            bounds.Union(Helpers.GetBounds(m_Data.Line));
            bounds.Union(Helpers.GetBounds(m_Data.Text, false));
            bounds.Union(Helpers.GetBounds(m_Data.SenHojo1));
            bounds.Union(Helpers.GetBounds(m_Data.SenHojo2));
            bounds.Union(Helpers.GetBounds(m_Data.Ten1));
            bounds.Union(Helpers.GetBounds(m_Data.Ten2));
            bounds.Union(Helpers.GetBounds(m_Data.TenHojo1));
            bounds.Union(Helpers.GetBounds(m_Data.TenHojo2));
            return bounds;
        }
        public JwwDimShape(JwwSunpou data)
        {
            m_Data = data;
            m_Bounds = GetBounds();
            // Groups come in blocks of 16 layers, so group 2, layer 3 gives index 35.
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
            return string.Format("{0}:({1:F3},{2:F3})-({3:F3},{4:F3})",
                m_Data.Text.Text,
                m_Data.Line.Start_x, m_Data.Line.Start_y,
                m_Data.Line.End_x, m_Data.Line.End_y);
        }
        public override string Detail()
        {
            return m_Data.DataStr();
        }
        public override JwwData CreateJwwData()
        {
            return new JwwSunpou(m_Data);
        }

        /// <summary>
        /// The transform is pushed only when one is given, and the matching Pop runs only in that
        /// case, which keeps the context's push and pop stack balanced.
        /// </summary>
        public void Set(DrawingContext dc, TransformGroup group)
        {
            if (group != null)
            {
                dc.PushTransform(group);
            }
            // The parts are drawn in a fixed order, so later parts paint over earlier ones.
            DrawLine(m_Data.Line, dc);
            JwwTextShape.Set(m_Data.Text, dc);
            DrawLine(m_Data.SenHojo1, dc);
            DrawLine(m_Data.SenHojo2, dc);
            DrawDot(m_Data.Ten1, dc);
            DrawDot(m_Data.Ten2, dc);
            DrawDot(m_Data.TenHojo1, dc);
            DrawDot(m_Data.TenHojo2, dc);
            if (group != null)
            {
                dc.Pop();
            }
        }

        /// <summary>
        /// Draws one point of the dimension as a filled dot of radius 0.5 in its pen colour, with
        /// the y value negated so that file y values, which grow upward, map onto WPF y values,
        /// which grow downward.
        /// </summary>
        private void DrawDot(JwwTen data, DrawingContext dc)
        {
            if (data == null)
                return;

            // A point is drawn only when bit 64 of its Flag is set; with that bit clear the point
            // is skipped.
            if ((data.Flag & 64) == 0)
                return;

            Helpers.DrawDot(
                new Point(data.Start_x, -data.Start_y),
                0.5, dc,
                DrawContext.PenBrush(data.PenColor), null);
        }
        /// <summary>
        /// Draws one part as a stroked, unfilled segment of width 1, using its pen colour and
        /// style.
        /// </summary>
        private void DrawLine(JwwSen data, DrawingContext dc)
        {
            if (data == null)
                return;

            Point ptStart = new Point(data.Start_x, -data.Start_y);
            Point ptEnd = new Point(data.End_x, -data.End_y);

            // A segment whose two ends compare equal under RealEQ has no length, so nothing is
            // drawn for it.
            if (Helpers.RealEQ(ptStart, ptEnd))
                return;

            StreamGeometry geo = new StreamGeometry();
            using (StreamGeometryContext ctx = geo.Open())
            {
                ctx.BeginFigure(ptStart, false, false);
                ctx.LineTo(ptEnd, true, false);
            }
            // Freezing makes the finished geometry read-only before it is handed to the drawing
            // context.
            geo.Freeze();

            dc.DrawGeometry(null,
                DrawContext.PenColor(data.PenColor, data.PenStyle, 1),
                geo);
        }
    }
}
