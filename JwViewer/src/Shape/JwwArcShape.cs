using System;
using System.Windows;
using System.Windows.Media;
using JwFile;

namespace JwViewer.Shape
{
    /// <summary>
    /// Shape for a circle, arc, ellipse or elliptic arc record; a JwcEnko is converted to a JwwEnko
    /// first. Like Y, the start, sweep and tilt angles are negated for drawing.
    /// </summary>
    public class JwwArcShape : JwShape
    {
        private JwwEnko   m_Data;

        private Point Center { get { return new Point(m_Data.Start_x, -m_Data.Start_y); } }
        private double Rx { get { return m_Data.Hankei; } }
        private double Ry { get { return m_Data.Hankei * m_Data.HenpeiRitsu; } }
        // A full circle or ellipse turns once whatever sweep it holds.
        private double Sweep { get { return (m_Data.ZenEnFlg != 0) ? -2 * Math.PI : -m_Data.EnkoKaku; } }

        public Rect GetBounds()
        {
            return Helpers.GetEllipseArcBounds(Center, Rx, Ry, -m_Data.KatamukiKaku, -m_Data.KaishiKaku, Sweep, false, 0, true);
        }
        public JwwArcShape(JwwEnko data)
        {
            m_Data = data;
            m_Bounds = GetBounds();
            m_Layer = m_Data.GLayer * 16 + m_Data.Layer;
            m_Color = m_Data.PenColor;
            m_Style = m_Data.PenStyle;
            m_Width = m_Data.PenWidth;

            LayerData.SetDataBit(m_Layer);
        }
        public JwwArcShape(JwcEnko data)
        {
            m_Data = new JwwEnko(data);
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
            return string.Format("Center:{0:F3},{1:F3} R:{2:F3}",
                m_Data.Start_x, m_Data.Start_y, m_Data.Hankei);
        }
        public override string Detail()
        {
            return m_Data.DataStr(false);
        }
        public override JwwData CreateJwwData()
        {
            // Works on a copy, so removing the JWC offset leaves the displayed arc unchanged.
            JwwEnko ret = new JwwEnko(m_Data);
            if (JwType.JWC == DrawContext.JwType)
            {
                ret.Start_x -= JwcOffset;
                ret.Start_y -= JwcOffset;
            }
            return ret;
        }

        public void Add(StreamGeometryContext ctx)
        {
            if (m_Data.ZenEnFlg != 0)
            {
                Helpers.Ellipse(ctx, Center, Rx, Ry, -m_Data.KatamukiKaku, false, 0, true);
            }
            else
            {
                Helpers.EllipticalArc(ctx, Center, Rx, Ry, -m_Data.KatamukiKaku, -m_Data.KaishiKaku, Sweep, false, 0, true);
            }
        }

        public double GetDistanceToPoint(Point p)
        {
            // The outline is followed in 64 straight pieces and the nearest piece gives the distance.
            double dist = double.MaxValue;
            Point prev = Outline(0);
            for (int i = 1; i <= 64; i++)
            {
                Point next = Outline(i / 64.0);
                dist = Math.Min(dist, Helpers.DistancePointToSegment(p, prev, next));
                prev = next;
            }
            return dist;
        }
        private Point Outline(double share)
        {
            double t = -m_Data.KaishiKaku + Sweep * share;
            return Helpers.Add(Center, Helpers.Rotate(new Point(Rx * Math.Cos(t), Ry * Math.Sin(t)), -m_Data.KatamukiKaku));
        }
    }
}
