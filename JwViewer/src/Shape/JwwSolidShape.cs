/*
 * Turns one JwwSolid record into a drawable shape: the constructor caches its bounds, layer,
 * colour and width, and Set draws it into a DrawingContext. A PenStyle above 100 marks a curved
 * solid, where Start is the centre, End_x the x radius, End_y the ratio of y radius to x radius,
 * DPoint2_x the rotation, and DPoint2_y and DPoint3_x the start and sweep angles. Any other
 * PenStyle is a four-corner polygon. GetBounds and Set share the same sign flips and the same
 * FrameType classification, so a change to the branch rules in one needs the matching change in
 * the other.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace JwViewer.Shape
{
    public class JwwSolidShape : JwShape
    {
        JwFile.JwwSolid m_Data;
        /// <summary>
        /// Full circle, arc, full ellipse and elliptical arc; FrameType returns only these four and
        /// never NULL.
        /// </summary>
        enum TYPE { CIR, ARC, ELL, EAR, NULL };
        /// <summary>
        /// Computes the shape's box in drawing space, where Y is negated relative to the file.
        /// Curved solids are sized from the radius rx and the y radius rx*End_y; for example, rx 10
        /// with End_y 0.5 gives a 20 by 10 outer box around the centre.
        /// </summary>
        public Rect GetBounds()
        {
            Point p = new Point(m_Data.Start_x, -m_Data.Start_y);
            double rx = m_Data.End_x;
            double ry = m_Data.End_y;
            double rxry = rx * ry;
            double dPoint3_y = m_Data.DPoint3_y;
            // The angles are negated along with the Y flip, but dPoint3_y is only compared as a
            // mode value, so it keeps its sign.
            double dPoint2_x = -m_Data.DPoint2_x;
            double dPoint2_y = -m_Data.DPoint2_y;
            double dPoint3_x = -m_Data.DPoint3_x;
            
            // An arc that is not 105, 106 or 111, has DPoint3_y of -1 and a non-zero rotation gets
            // the whole outer ellipse box turned by dPoint2_x about the centre, rather than a
            // tight arc box.
            if (100 < m_Data.PenStyle) {
                // 〇、円弧、楕円、楕円弧
                TYPE t = FrameType();

                // 外円
                Size s = new Size(rx * 2, rxry * 2);

                // 円でない、かつ、べた塗りでないとき、かつ弧のとき
                if (111 != m_Data.PenStyle && (TYPE.ARC == t || TYPE.EAR == t))
                {
                    // 円弧、楕円弧、外周のみと扇形
                    if (105 != m_Data.PenStyle && 106 != m_Data.PenStyle && -1 == m_Data.DPoint3_y && 0 != dPoint2_x)
                    {
                        // 回転させて扇形状の枠を作成
                        return Helpers.GetBoundsRect(new Rect(new Point(p.X - rx, p.Y - rxry), s), p, dPoint2_x, 1, 1);
                    }
                }
                // 105 and 106 pass the fill mode dPoint3_y into the arc bounds. A full circle
                // needs no angles and returns its square box directly: rx 3 at centre (1,-2) gives
                // x from -2 to 4 and y from -5 to 1.
                if (105 == m_Data.PenStyle || 106 == m_Data.PenStyle)
                {
                    // 外円、べた塗り
                    if (TYPE.CIR == t)
                    {
                        // 円、ベタヌリのとき
                        return new Rect(p.X - rx, p.Y - rxry, rx * 2, rxry * 2);
                    }
                    // 106 sets the flag that 105 clears; Set pairs the two styles the same way.
                    bool bArc = 106 == m_Data.PenStyle;
                    return Helpers.GetEllipseArcBounds(p, rx, rxry, dPoint2_x, dPoint2_y, dPoint3_x, true, dPoint3_y, bArc);
                }
                // Outlines (111) and the other curved styles use the plain arc bounds with no fill
                // mode.
                return Helpers.GetEllipseArcBounds(p, rx, rxry, dPoint2_x, dPoint2_y, dPoint3_x, false, 0, true);
            }
            // A PenStyle of 100 or less is a quadrilateral, whose four stored corners are boxed
            // directly with Y negated.
            Point[] points = {
                new Point(m_Data.Start_x, -m_Data.Start_y),
                new Point(m_Data.End_x, -m_Data.End_y),
                new Point(m_Data.DPoint2_x, -m_Data.DPoint2_y),
                new Point(m_Data.DPoint3_x, -m_Data.DPoint3_y)
            };
            return Helpers.GetPolyBounds(points);
        }

        /// <summary>
        /// Bounds are computed once here and then reused. The layer index is GLayer*16 + Layer, so
        /// GLayer 2 and Layer 5 give 37, and that index is marked in LayerData as holding data.
        /// </summary>
        public JwwSolidShape(JwFile.JwwSolid data)
        {
            m_Data = data;
            m_Bounds = GetBounds();
            m_Layer = (m_Data.GLayer * 16) + m_Data.Layer;
            m_Color = m_Data.PenColor;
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
        /// <summary>
        /// Reports the start point in file coordinates (Y not negated) to three decimals; 12.34567
        /// and 8 give "12.346,8.000".
        /// </summary>
        public override string Simple()
        {
            return string.Format("{0:F3},{1:F3}", m_Data.Start_x, m_Data.Start_y);
        }
        public override string Detail()
        {
            return m_Data.DataStr();
        }
        public override JwFile.JwwData CreateJwwData() { return new JwFile.JwwSolid(m_Data); }

        /// <summary>
        /// Classifies by the sweep and the y/x ratio, both compared exactly. A sweep of ±360° is a
        /// closed shape and anything else is an arc; a ratio of 1 means circular. A sweep of 2π
        /// with End_y 1 gives CIR, and a sweep of π/2 with End_y 0.5 gives EAR.
        /// </summary>
        private TYPE FrameType() {
            double ry = m_Data.End_y;
            double sweep = m_Data.DPoint3_x;
            if (360 == Math.Abs(Helpers.RadToDeg(sweep))) {
                if (1 == ry) return TYPE.CIR;
                else return TYPE.ELL;
            }
            if (1 == ry) return TYPE.ARC;
            else return TYPE.EAR;
        }
        /// <summary>
        /// Curved forms are built around the origin after pushing a translate to the centre and a
        /// rotate by dPoint2_x, and each curved branch pops both. The polygon branch pushes
        /// nothing.
        /// </summary>
        public void Set(DrawingContext dc, TransformGroup group)
        {
            // This must run before Freeze, because a frozen geometry can no longer take a
            // transform.
            void setGroup(StreamGeometry geo)
            {
                if (null != group)
                {
                    geo.Transform = group;
                }
            }
            // Pen colour 10 takes the record's own Color value, while other indices go through
            // ConvertColor; selection overrides both with red.
            Color color = (10 == m_Data.PenColor) ? Helpers.ColorRefToColor(m_Data.Color) : DrawContext.ConvertColor(m_Data.PenColor);
            SolidColorBrush brush = DrawContext.Select ? Brushes.Red : new SolidColorBrush(color);
            // Width times Scale stays at 0.4, so a Scale of 4 gives 0.1 drawing units.
            Pen pen = new Pen(brush, 0.4 / DrawContext.Scale);
            Point p = new Point(m_Data.Start_x, -m_Data.Start_y);
            double rx = m_Data.End_x;
            double ry = m_Data.End_y;
            double rxry = rx * ry;
            double dPoint3_y = m_Data.DPoint3_y;
            double dPoint2_x = -m_Data.DPoint2_x;
            double dPoint2_y = -m_Data.DPoint2_y;
            double dPoint3_x = -m_Data.DPoint3_x;
            if (100 < m_Data.PenStyle)
            {
                // 〇、円弧、楕円、楕円弧
                dc.PushTransform(new TranslateTransform(p.X, p.Y));
                // RotateTransform takes degrees. Because the rotation is applied here, the ellipse
                // helpers get 0 for their own rotation.
                dc.PushTransform(new RotateTransform(Helpers.RadToDeg(dPoint2_x)));

                TYPE t = FrameType();

                Point center = new Point(0, 0);

                // 111 strokes the outline with the pen and no fill; every other curved style fills
                // with the brush and no pen.
                if (111 == m_Data.PenStyle)
                {
                    if (TYPE.CIR == t) {
                        // 円弧線
                        var geometry = new StreamGeometry();
                        using (var context = geometry.Open())
                        {
                            Helpers.Circle(context, center, rx, false, 0);
                        }
                        setGroup(geometry);
                        geometry.Freeze();
                        dc.DrawGeometry(null, pen, geometry);
                    }
                    else if (TYPE.ELL == t) {
                        // 楕円線
                        var geometry = new StreamGeometry();
                        using (var context = geometry.Open())
                        {
                            Helpers.Ellipse(context, center, rx, rxry, 0, false, 0, true);
                        }
                        setGroup(geometry);
                        geometry.Freeze();
                        dc.DrawGeometry(null, pen, geometry);
                    }
                    else {
                        // 楕円弧線
                        var geometry = new StreamGeometry();
                        using (var context = geometry.Open())
                        {
                            Helpers.EllipticalArc(context, center, rx, rxry, 0, dPoint2_y, dPoint3_x, false, 0, true);
                        }
                        setGroup(geometry);
                        geometry.Freeze();
                        dc.DrawGeometry(null, pen, geometry);
                    }
                    dc.Pop();
                    dc.Pop();
                }
                else
                {
                    // 扇形(円弧、楕円弧)、楕円
                    if (TYPE.ARC == t || TYPE.EAR == t)
                    {
                        // For arcs, 105 and 106 take precedence over the DPoint3_y modes below,
                        // and they use the even-odd rule.
                        if (105 == m_Data.PenStyle || 106 == m_Data.PenStyle)
                        {
                            bool bArc = 106 == m_Data.PenStyle;
                            var geometry = new StreamGeometry();
                            geometry.FillRule = FillRule.EvenOdd;
                            using (var context = geometry.Open())
                            {
                                Helpers.EllipticalArc(context, center, rx, rxry, 0, dPoint2_y, dPoint3_x, true, dPoint3_y, bArc);
                            }
                            setGroup(geometry);
                            geometry.Freeze();
                            dc.DrawGeometry(brush, null, geometry);
                        }
                        else if (0 == m_Data.DPoint3_y) {
                            // p2(P) - p3(rx)の角度
                            Point p3c = new Point(center.X + rx * Math.Cos(-dPoint2_y), center.Y - rxry * Math.Sin(-dPoint2_y));

                            // p2(P)-p3(rx)-p3(c)の角度
                            Point p3c2c = new Point(center.X + rx * Math.Cos(-(dPoint2_y + dPoint3_x)), center.Y - rxry * Math.Sin(-(dPoint2_y + dPoint3_x)));
                            // Builds a pie slice: from the centre out to the arc start, around the
                            // arc, then back to the centre. A stored start angle of π/2 puts the
                            // start at (0, -rxry), straight up in flipped Y. The large-arc flag is
                            // set when the sweep exceeds π, and a positive negated sweep runs
                            // clockwise.
                            var geometry = new StreamGeometry();
                            using (var context = geometry.Open())
                            {
                                // 始点
                                context.BeginFigure(center, true, true);

                                // p2(P) - p3(rx) の直線
                                context.LineTo(p3c, true, false);

                                // p3(rx) - p3の円弧
                                context.ArcTo(p3c2c, new Size(rx, rxry), 0, Math.PI < Math.Abs(dPoint3_x), 0 < dPoint3_x ? SweepDirection.Clockwise : SweepDirection.Counterclockwise, true, false);

                                // p3 - center の直線
                                context.LineTo(center, true, false);
                            }
                            setGroup(geometry);
                            geometry.Freeze();
                            dc.DrawGeometry(brush, null, geometry);
                        }
                        else if (5 == m_Data.DPoint3_y)
                        {
                            // A DPoint3_y of 5 fills the elliptical arc through the helper with
                            // mode 0.
                            var geometry = new StreamGeometry();
                            using (var context = geometry.Open())
                            {
                                Helpers.EllipticalArc(context, center, rx, rxry, 0, dPoint2_y, dPoint3_x, true, 0, true);
                            }
                            setGroup(geometry);
                            geometry.Freeze();
                            dc.DrawGeometry(brush, null, geometry);
                        }
                        else if (-1 == m_Data.DPoint3_y)
                        {
                            // A DPoint3_y of -1 closes the filled arc through the point where the
                            // tangents at its two ends meet.
                            var geometry = new StreamGeometry();
                            using (var context = geometry.Open())
                            {
                                Helpers.EllipticalArc(context, center, rx, rxry, 0, dPoint2_y, dPoint3_x, true, 0, true);
                                {
                                    // 接線：線分ABの端点Aを原点として、ベクトルBAをX軸で回転
                                    Point tA = new Point(0, 1);
                                    // tA and tB are the tangent directions at angle 0 and at the
                                    // end of the sweep on a circle of radius rx; p1A and p1B are
                                    // the two touch points.
                                    Point tB = new Point(0, 1);
                                    tB = Helpers.Rotate(tB, dPoint3_x);

                                    // 楕円への投影（単位円に投影）
                                    Point p1A = new Point(rx, 0);
                                    Point p1B = new Point(rx, 0);
                                    p1B = Helpers.Rotate(p1B, dPoint3_x);
                                    (Point crossPos, bool check) = Helpers.GetCrossPoint(p1A, Helpers.Add(p1A, tA), p1B, Helpers.Add(p1B, tB));

                                    // 原点(0,0)を中心にベクトルを回転
                                    Point pv = crossPos;
                                    // The meeting point is turned to the arc's start angle and
                                    // then flattened by End_y to match the ellipse. For a quarter
                                    // sweep the tangents meet at (rx, ±rx) before this step.
                                    pv = Helpers.Rotate(pv, dPoint2_y);
                                    pv.Y *= ry;

                                    // 指されている頂点を半径にして直線描画
                                    context.LineTo(pv, true, false);
                                }
                            }
                            setGroup(geometry);
                            geometry.Freeze();
                            dc.DrawGeometry(brush, null, geometry);
                        }
                        else if (100 == m_Data.DPoint3_y)
                        {
                            // Any DPoint3_y other than 105/106, 0, 5, -1 or 100 draws nothing for
                            // an arc, though both pushed transforms are still popped.
                            var geometry = new StreamGeometry();
                            using (var context = geometry.Open())
                            {
                                // The full disc keeps its flatness, as the full ellipse below does.
                                Helpers.Ellipse(context, center, rx, rxry, 0, false, 0, true);
                            }
                            setGroup(geometry);
                            geometry.Freeze();
                            dc.DrawGeometry(brush, null, geometry);
                        }
                    }
                    // 楕円
                    else if (105 == m_Data.PenStyle || 106 == m_Data.PenStyle)
                    {
                        // A full circle passes dPoint3_y to Circle as its fill mode; a full
                        // ellipse also passes the 106 flag.
                        if (TYPE.CIR == t)
                        {
                            // 円ベタヌリ
                            var geometry = new StreamGeometry();
                            geometry.FillRule = FillRule.EvenOdd;
                            using (var context = geometry.Open())
                            {
                                Helpers.Circle(context, center, rx, true, dPoint3_y);
                            }
                            setGroup(geometry);
                            geometry.Freeze();
                            dc.DrawGeometry(brush, null, geometry);
                        }
                        else
                        {
                            // 楕円ベタヌリ
                            bool bArc = 106 == m_Data.PenStyle;
                            var geometry = new StreamGeometry();
                            geometry.FillRule = FillRule.EvenOdd;
                            using (var context = geometry.Open())
                            {
                                Helpers.Ellipse(context, center, rx, rxry, 0, true, dPoint3_y, bArc);
                            }
                            setGroup(geometry);
                            geometry.Freeze();
                            dc.DrawGeometry(brush, null, geometry);
                        }
                    }
                    // 楕円線なし
                    else
                    {
                        var geometry = new StreamGeometry();
                        using (var context = geometry.Open())
                        {
                            // A full ellipse keeps its flatness; for a circle rxry equals rx.
                            Helpers.Ellipse(context, center, rx, rxry, 0, false, 0, true);
                        }
                        setGroup(geometry);
                        geometry.Freeze();
                        dc.DrawGeometry(brush, null, geometry);
                    }
                    dc.Pop();
                    dc.Pop();
                }
            }
            else
            {
                // Draws a filled, closed quadrilateral through the four stored corners with Y
                // negated, in place.
                var geometry = new StreamGeometry();
                using (var context = geometry.Open())
                {
                    // 始点
                    context.BeginFigure(p, true, true);
                    context.PolyLineTo(new Point[]
                    {
                        new Point(m_Data.End_x, -m_Data.End_y),
                        new Point(m_Data.DPoint2_x, -m_Data.DPoint2_y),
                        new Point(m_Data.DPoint3_x, -m_Data.DPoint3_y)
                    }, true, false);
                }
                setGroup(geometry);
                geometry.Freeze();
                dc.DrawGeometry(brush, null, geometry);
            }
        }
    }
}
