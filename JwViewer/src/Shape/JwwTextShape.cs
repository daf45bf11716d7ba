/*
 * Wraps one text record, either a JwwMoji or a JwcMoji converted to one, for display. The
 * constructors cache its bounds, layer and colour. Set draws it as text, or as an outline box when
 * Scale does not exceed BoxDraw. The static Set measures and draws; Box and GetDistanceToPoint
 * call it without a DrawingContext to get the unrotated box, then turn that box by the text angle
 * about the start point.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using JwFile;

namespace JwViewer.Shape
{
    public class JwwTextShape : JwShape
    {
        JwwMoji m_Data;
        public bool isHideText
        {
            get { return m_Data.HideText; }
        }		//Jww文章隠しか
        public string Text
        {
            get { return m_Data.Text; }
        }

        public Rect GetBounds(bool hide = false)
        {
            return Helpers.GetBounds(m_Data, hide);
        }

        /// <summary>
        /// Hidden text does not mark its layer, so a layer holding only hidden text stays
        /// unflagged.
        /// </summary>
        public JwwTextShape(JwwMoji data)
        {
            m_Data = data;
            m_Bounds = GetBounds();
            m_Layer = (m_Data.GLayer * 16) + m_Data.Layer;
            m_Color = m_Data.PenColor;
            if (!isHideText)
            {
                LayerData.SetDataBit(m_Layer);
            }
        }
        /// <summary>
        /// A converted JwcMoji always marks its layer, whatever its hidden flag.
        /// </summary>
        public JwwTextShape(JwcMoji data)
        {
            m_Data = new JwwMoji(data);
            m_Bounds = GetBounds();
            m_Layer = (m_Data.GLayer * 16) + m_Data.Layer;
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
        /// <summary>
        /// Hidden text yields an empty string; other text yields something like "A:1.000,2.500".
        /// </summary>
        public override string Simple()
        {
            if (!isHideText)
            {
                return string.Format("{0}:{1:F3},{2:F3}", m_Data.Text, m_Data.Start_x, m_Data.Start_y);
            }
            return "";
        }
        public override string Detail()
        {
            return m_Data.DataStr(false);
        }
        /// <summary>
        /// For JWC drawings, the start and end points of the copy are shifted back by JwcOffset on
        /// both axes.
        /// </summary>
        public override JwwData CreateJwwData() {
            JwwMoji wrk = new JwwMoji(m_Data);
            if (JwType.JWC == DrawContext.JwType)
            {
                wrk.Start_x -= JwcOffset;
                wrk.Start_y -= JwcOffset;
                wrk.End_x -= JwcOffset;
                wrk.End_y -= JwcOffset;
            }
            return wrk;
        }

        /// <summary>
        /// Above the BoxDraw scale, the text is drawn and m_Bounds is replaced by the drawn bounds;
        /// at or below that scale, only the box is drawn.
        /// </summary>
        public void Set(DrawingContext dc, TransformGroup group)
        {
            if (!Properties.Settings.Default.HiddenText && isHideText)
                return;
            if (null != group)
            {
                dc.PushTransform(group);
            }
            if (DrawContext.BoxDraw < DrawContext.Scale)
            {
                m_Bounds = Set(m_Data, dc);
            }
            else
            {
                Box(m_Data, dc);
            }
            
            if (null != group)
            {
                dc.Pop();
            }
        }

        // テキストの表示
        public static Rect Set(JwwMoji data, DrawingContext dc)
        {
            // Each Union adds the box of one drawn piece, so if nothing is drawn the result stays
            // Empty.
            Rect bounds = Rect.Empty;

            JwModifyString wrk = new JwModifyString();

            // When ModifyString reports a change, each piece in vList is drawn with its own data;
            // with EmbedText on, ConvUmekomi may supply a replacement string.
            if (wrk.ModifyString(new ModifyData(data)))
            {
                // 文字列置き換えがあるとき
                foreach (ModifyData v in wrk.vList)
                {
                    string? strBuff;
                    if (Properties.Settings.Default.EmbedText && wrk.ConvUmekomi(v.m.Text, out strBuff))
                    {
                        bounds.Union(Helpers.DrawText(v.m, dc, strBuff, v.d));
                    }
                    else
                    {
                        bounds.Union(Helpers.DrawText(v.m, dc, null, v.d));
                    }
                }
            }
            else
            {
                // 文字列置き換えがないとき
                string? buff;
                if (Properties.Settings.Default.EmbedText && wrk.ConvUmekomi(data.Text, out buff))
                {
                    bounds.Union(Helpers.DrawText(data, dc, buff, null));
                }
                else
                {
                    bounds.Union(Helpers.DrawText(data, dc, null, null));
                }
            }
            return bounds;
        }

        // 矩形表示
        public static void Box(JwwMoji data, DrawingContext dc, Pen pen = null)
        {
            // 角度をクリアして文字列の枠を取得
            double kakudo = data.Kakudo;
            // The caller's record is changed in place, so the angle is restored right after
            // measuring.
            data.Kakudo = 0;
            Rect bounds = Set(data, null);
            data.Kakudo = kakudo;

            // The angle is negated and converted to radians for the flipped Y axis; the figure is
            // closed but not filled.
            Point[] p = Helpers.GetAreaRect(bounds, new Point(data.Start_x, -data.Start_y), -Helpers.DegToRad(data.Kakudo), 1, 1);
            var geometry = new StreamGeometry();
            using (var context = geometry.Open())
            {
                // 始点
                context.BeginFigure(p[0], false, true);

                // ３点作成
                context.PolyLineTo(new List<Point>() { p[1], p[2], p[3] }, true, false);
            }
            geometry.Freeze();
            dc.DrawGeometry(null, pen ?? DrawContext.PenColor(data.PenColor, data.PenStyle, 1), geometry);
        }

        // 指定座標からテキストまでの距離を返します。
        public double GetDistanceToPoint(Point p)
        {
            // 角度をクリアして文字列の枠を取得
            double kakudo = m_Data.Kakudo;
            // The point is at distance 0 anywhere inside the rotated box; otherwise the distance
            // is the shortest one to the box's outline.
            m_Data.Kakudo = 0;
            Rect bounds = Set(m_Data, null);
            m_Data.Kakudo = kakudo;

            // スクリーン座標に変換
            Point[] p1 = Helpers.GetAreaRect(bounds, new Point(m_Data.Start_x, -m_Data.Start_y), -Helpers.DegToRad(m_Data.Kakudo), 1, 1);
            // 矩形の内部にあるとき
            if (Helpers.IsPointInsidePolygon(p, new Point[] { p1[0], p1[1], p1[2], p1[3] }))
                return 0;

            // 矩形の外側にあるとき
            // 指定座標から矩形への最短距離を算出
            return Helpers.DistanceToQuadrilateral(p, p1[0], p1[1], p1[2], p1[3]);
        }
    }
}
