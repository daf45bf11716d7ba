/*
 * Wraps a line record, or a JWC line converted to the JWW form, as a shape that adds itself to a
 * shared geometry, measures hit distance, and produces a copy for writing out. The constructors
 * store the bounds, layer index, colour, pen style and width once, and register the layer with
 * LayerData. Geometry and distance both negate y so that file coordinates, which grow upward, map
 * onto screen space, which grows downward.
 */
using System.Windows;
using System.Windows.Media;
using JwFile;

namespace JwViewer.Shape
{
    public class JwwLineShape : JwShape
    {
        private JwwSen    m_Data;

        public Rect GetBounds()
        {
            return Helpers.GetBounds(m_Data);
        }
        public JwwLineShape(JwwSen data)
        {
            m_Data = data;
            m_Bounds = GetBounds();
            // Combined layer index: group times 16 plus layer, so group 0, layer 7 gives 7.
            m_Layer = m_Data.GLayer * 16 + m_Data.Layer;
            m_Color = m_Data.PenColor;
            m_Style = m_Data.PenStyle;
            m_Width = m_Data.PenWidth;

            LayerData.SetDataBit(m_Layer);
        }
        public JwwLineShape(JwcSen data)
        {
            m_Data = new JwwSen(data);
            m_Bounds = GetBounds();
            m_Layer = m_Data.GLayer * 16 + m_Data.Layer;
            m_Color = m_Data.PenColor;
            m_Style = m_Data.PenStyle;
            m_Width = m_Data.PenWidth;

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
            return string.Format("Start:{0:F3},{1:F3} End:{2:F3},{3:F3}",
                m_Data.Start_x, m_Data.Start_y, 
                m_Data.End_x, m_Data.End_y);
        }
        public override string Detail()
        {
            return m_Data.DataStr(false);
        }
        /// <summary>
        /// Copies the record so the shape stays unchanged; in a JWC drawing the JwcOffset is
        /// subtracted from all four coordinates of the copy.
        /// </summary>
        public override JwwData CreateJwwData()
        {
            JwwSen ret = new JwwSen(m_Data);
            if (JwType.JWC == DrawContext.JwType)
            {
                ret.Start_x -= JwcOffset;
                ret.Start_y -= JwcOffset;
                ret.End_x -= JwcOffset;
                ret.End_y -= JwcOffset;
            }
            return ret;
        }

        /// <summary>
        /// Appends the segment to a geometry that the caller is building, so many lines can share
        /// one drawing call.
        /// </summary>
        public void Add(StreamGeometryContext ctx)
        {
            Point start = new Point(m_Data.Start_x, -m_Data.Start_y);
            Point end = new Point(m_Data.End_x, -m_Data.End_y);
            // Pen styles 11 to 15 draw as zig-zag lines using pattern index PenStyle - 11, which
            // is 0 to 4.
            if (10 < m_Data.PenStyle && m_Data.PenStyle < 16)
            {
                RandomLine line = DrawContext.RandomLine(m_Data.PenStyle - 11);
                // The pitch is scaled by 20 over the segment length, so a pitch of 2 on a segment
                // 10 long gives 4. The width is scaled by 0.3.
                Helpers.CreateZigZagByBits(ctx, start, end,
                    line.code,
                    line.wide * 0.3,
                    line.pitch / (end - start).Length * 20.0,
                    32, true, false, 0
                );
            }
            else
            {
                // Other styles add a single open, unfilled figure with a stroked straight segment.
                ctx.BeginFigure(start, false, false);
                ctx.LineTo(end, true, false);
            }
        }

        /// <summary>
        /// The point p must already be in the flipped screen space; the result is its distance to
        /// the nearest point of the segment.
        /// </summary>
        public double GetDistanceToPoint(Point p)
        {
            Point ptStart = new Point(m_Data.Start_x, -m_Data.Start_y);
            Point ptEnd = new Point(m_Data.End_x, -m_Data.End_y);
            return Helpers.DistancePointToSegment(p, ptStart, ptEnd);
        }
    }
}
