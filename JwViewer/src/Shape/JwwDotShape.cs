/*
 * Wraps a point record, or a JWC point converted to the JWW form, as a shape that draws itself as
 * a small dot. It also adds the same dot to a shared geometry, measures hit distance, and produces
 * a copy for writing out. The constructors fix the bounds, the combined layer index and the colour
 * once, and register the layer with LayerData. Drawing negates y so that file coordinates, which
 * grow upward, map onto screen space, which grows downward.
 */
using System.Windows;
using System.Windows.Media;
using JwFile;

namespace JwViewer.Shape
{
    public class JwwDotShape : JwShape
    {
        /// <summary>
        /// Always held in the JWW form, because the JWC constructor converts its input before
        /// storing it.
        /// </summary>
        private JwwTen    m_Data;

        public Rect GetBounds()
        {
            return Helpers.GetBounds(m_Data);
        }
        public JwwDotShape(JwwTen data)
        {
            m_Data = data;
            m_Bounds = GetBounds();
            // Layer index is the group times 16 plus the layer, so group 1, layer 4 gives 20.
            m_Layer = m_Data.GLayer * 16 + m_Data.Layer;
            m_Color = m_Data.PenColor;
            LayerData.SetDataBit(m_Layer);
        }
        public JwwDotShape(JwcTen data)
        {
            m_Data = new JwwTen(data);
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
            return string.Format("{0:F3},{1:F3}", 
                m_Data.Start_x, m_Data.Start_y);
        }
        public override string Detail()
        {
            return m_Data.DataStr(false);
        }
        /// <summary>
        /// Returns a new record, so the shape's own data is never changed; in a JWC drawing the
        /// JwcOffset is subtracted from both coordinates of the copy.
        /// </summary>
        public override JwwData CreateJwwData()
        {
            JwwTen ret = new JwwTen(m_Data);
            if (JwType.JWC == DrawContext.JwType)
            {
                ret.Start_x -= JwcOffset;
                ret.Start_y -= JwcOffset;
            }
            return ret;
        }

        /// <summary>
        /// Appends a circle of radius 0.5 at the flipped point to a geometry that the caller is
        /// building, in place of drawing the dot at once.
        /// </summary>
        public void Add(StreamGeometryContext ctx)
        {
            Helpers.Circle(ctx,
                new Point(m_Data.Start_x, -m_Data.Start_y),
                0.5, false, 0);
        }
        public void Set(DrawingContext dc, TransformGroup group)
        {
            if (group != null)
            {
                dc.PushTransform(group);
            }
            // A nonzero Kariten draws the dot as an outline with the pen colour and no fill;
            // otherwise it is filled with the pen colour's brush.
            if (m_Data.Kariten != 0)
            {
                Helpers.DrawDot(new Point(m_Data.Start_x, -m_Data.Start_y), 0.5, dc, null, DrawContext.PenColor(m_Data.PenColor, 1, 1));
            }
            else
            {
                // 点jwwファイルに存在する点データ
                Helpers.DrawDot(new Point(m_Data.Start_x, -m_Data.Start_y), 0.5, dc, DrawContext.PenBrush(m_Data.PenColor), null);
            }
            // Pops only when a transform was pushed, which keeps the drawing context's stack
            // balanced.
            if (group != null)
            {
                dc.Pop();
            }
        }

        /// <summary>
        /// The point p must already be in the flipped screen space, because the stored point is
        /// flipped here before the straight-line distance is taken.
        /// </summary>
        public double GetDistanceToPoint(Point p)
        {
            Point ptStart = new Point(m_Data.Start_x, -m_Data.Start_y);
            return (ptStart - p).Length;
        }

        public void TipMarker(double dbTurn, bool fLeft)
        {
            double dbRate = m_Data.Bairitu;
            double rad = 0;
            switch ((Marker)m_Data.Code)
            {
            case Marker.ARROW_TRIANGLE1:
                rad = ARROW_ANGLE;
                break;
            case Marker.ARROW_TRIANGLE2:
                rad = ARROW_ANGLE;
                break;
            case Marker.ARROW_DOUBLE:
                rad = ARROW_ANGLE;
                break;
            case Marker.ARROW_TRIANGLE3:
                rad = ARROW_ANGLE;
                break;
            }
            if (0 != rad)
            {
                double dbKaiten = Helpers.RadToDeg(m_Data.KaitenKaku);
                Helpers.RealEQ(NormlzAng(dbKaiten - dbTurn), 360);
            }
        }
        /// <summary>
        /// Maps any angle into the range from 0 up to but not including 360: -30 stays -30 after
        /// the remainder and becomes 330, and 725 becomes 5.
        /// </summary>
        private double NormlzAng(double dbAngle)
        {
            dbAngle = dbAngle % 360;
            if (dbAngle < 0)
            {
                dbAngle += 360;
            }
            return dbAngle;
        }
        private const double ARROWSIZE_ARROW = 7.6034;
        private const double ARROWSIZE_BOX = 2.500;
        private const double ARROWSIZE_DOT = 2.500;
        private const double ARROWSIZE_SYMBOL = 3.535;
        private const double ARROWSIZE_SLASH = 5.000;
        private const double ARROW_ANGLE = 9.46;
    }
}
