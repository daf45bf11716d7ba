/*
 * Wraps a text record whose text holds image-style parameters as a hatch shape, and takes its
 * extent from those parameters. The width, height and angle come from JwwImageShape.Parse, so this
 * shape follows the same text layout as an image record. JWC text records are converted to the JWW
 * form first. The constructors fix the bounds, layer index and colour, and register the layer.
 */
using System.Windows;
using JwFile;
using ControlLibrary;

namespace JwViewer.Shape
{
    public class JwwHatchShape : JwShape
    {
        private JwwMoji     m_Data;

        /// <summary>
        /// Gives Rect.Empty when the text has no comma or its parameters do not parse.
        /// </summary>
        public Rect GetBounds()
        {
            ImageInfo info = JwwImageShape.Parse(m_Data.Text);
            if (info == null)
                return Rect.Empty;

            // With the start point at (10,20), W 5 and H 3, the rectangle runs from (10,-23) with
            // size 5 by 3, so its bottom-left corner sits on the flipped start point (10,-20).
            Rect bounds = new Rect(
                new Point(m_Data.Start_x, -m_Data.Start_y - info.H),
                new Size(info.W, info.H));
            // Rotates that rectangle by the negated angle A, converted to radians, about its
            // bottom-left corner, and returns the extent of the result.
            return Helpers.GetBoundsRect(
                bounds, bounds.BottomLeft,
                -(Helpers.DegToRad(info.A)),
                1, 1);
        }
        public JwwHatchShape(JwwMoji data)
        {
            m_Data = data;
            m_Bounds = GetBounds();
            // Combined layer index: group times 16 plus layer.
            m_Layer = m_Data.GLayer * 16 + m_Data.Layer;
            m_Color = m_Data.PenColor;
            LayerData.SetDataBit(m_Layer);
        }
        public JwwHatchShape(JwcMoji data)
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
        /// <summary>
        /// Written as a text record is: a copy, less the JWC offset in a JWC drawing.
        /// </summary>
        public override JwwData CreateJwwData()
        {
            return new JwwTextShape(m_Data).CreateJwwData();
        }
    }
}
