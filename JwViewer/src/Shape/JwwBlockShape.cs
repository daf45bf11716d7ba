using System.Windows;
using System.Windows.Media;
using JwFile;

namespace JwViewer.Shape
{
    /// <summary>
    /// Shape for a block insert: draws the definition of the same Number in
    /// DrawContext.BlockEntities, scaled, turned and moved to the insert point.
    /// </summary>
    public class JwwBlockShape : JwShape
    {
        private JwwBlock  m_Data;

        public JwBlockEntity? Entity
        {
            get { return DrawContext.BlockEntities.Find(x => x.Number == m_Data.Number); }
        }
        /// <summary>
        /// Definition to drawing coordinates: scale, turn (negated like Y), then move to the insert point.
        /// </summary>
        public Matrix Transform
        {
            get
            {
                Matrix m = Matrix.Identity;
                m.Scale(m_Data.BairitsuX, m_Data.BairitsuY);
                m.Rotate(-Helpers.RadToDeg(m_Data.KaitenKaku));
                m.Translate(m_Data.Start_x, -m_Data.Start_y);
                return m;
            }
        }

        /// <summary>
        /// Empty while the definition is not in BlockEntities yet; a nested insert is measured
        /// again, since its definition may have come after the one holding it.
        /// </summary>
        public Rect GetBounds()
        {
            Rect bounds = Rect.Empty;
            JwBlockEntity? entity = Entity;
            if (entity != null)
            {
                foreach (JwShape shape in entity.Shapes)
                {
                    bounds.Union((shape is JwwBlockShape block) ? block.GetBounds() : shape.Bounds);
                }
            }
            return bounds.IsEmpty ? bounds : Rect.Transform(bounds, Transform);
        }
        public JwwBlockShape(JwwBlock data)
        {
            m_Data = data;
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
            return string.Format("{0}:{1:F3},{2:F3}", Entity?.Name, m_Data.Start_x, m_Data.Start_y);
        }
        public override string Detail()
        {
            return m_Data.DataStr();
        }
        public override JwwData CreateJwwData()
        {
            return new JwwBlock(m_Data);
        }

        public void Set(DrawingContext dc, TransformGroup group)
        {
            JwBlockEntity? entity = Entity;
            if (entity == null)
                return;
            if (group != null)
            {
                dc.PushTransform(group);
            }
            // Each shape is drawn under the pushed transforms with no group of its own, so its own
            // placement (as in a circle solid) comes before the insert's.
            dc.PushTransform(new MatrixTransform(Transform));
            foreach (JwShape shape in entity.Shapes)
            {
                switch (shape)
                {
                    case JwwLineShape _:
                    case JwwArcShape _:
                        var geometry = new StreamGeometry();
                        using (var ctx = geometry.Open())
                        {
                            (shape as JwwLineShape)?.Add(ctx);
                            (shape as JwwArcShape)?.Add(ctx);
                        }
                        geometry.Freeze();
                        dc.DrawGeometry(null, DrawContext.PenColor(shape.Color, shape.Style, shape.Width), geometry);
                        break;
                    case JwwDotShape dot:       dot.Set(dc, null!); break;
                    case JwwTextShape text:     text.Set(dc, null!); break;
                    case JwwSolidShape solid:   solid.Set(dc, null!); break;
                    case JwwDimShape dim:       dim.Set(dc, null!); break;
                    case JwwImageShape image:   image.Set(dc, null!); break;
                    case JwwBlockShape block:   block.Set(dc, null!); break;
                }
            }
            dc.Pop();
            if (group != null)
            {
                dc.Pop();
            }
        }
    }
}
