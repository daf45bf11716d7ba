/*
 * Draws a dashed rectangle over an element as a drag-selection outline. The caller creates it at
 * the press point, calls Update as the pointer moves, and reads Region for the selected area.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace JwViewer
{
    public class RubberBandAdorner : Adorner
    {
        private Point _start;
        private Point _end;
        public Rect Region => new Rect(_start, _end);
        private Rect _previousRect = Rect.Empty;
        private Color _color = Colors.Black;

        public RubberBandAdorner(UIElement adornedElement, Point start) : base(adornedElement)
        {
            _start = start;
            _end = start;


            // The outline color is chosen from the saved background color so that it contrasts
            // with it.
            _color = ControlLibrary.ColorCheck.chooseTextColor(Properties.Settings.Default.BackColor);

            IsHitTestVisible = false;
        }

        public void Update(Point end)
        {
            _end = end;
            // Redraws only when the rectangle actually changed.
            if (Region != _previousRect)
            {
                _previousRect = Region;
                InvalidateVisual();
            }
        }

        protected override void OnRender(DrawingContext dc)
        {
            double scale = 1;
            if (AdornedElement.RenderTransform is MatrixTransform mt)
                scale = mt.Matrix.M11;   // そのままスケール係数
            // Dividing by the transform's M11 scale keeps the line about one unit wide on screen;
            // at scale 2 the pen is 0.5 wide.
            var pen = new Pen(new SolidColorBrush(_color), 1d / scale)
            {
                DashStyle = DashStyles.Dash
            };
            dc.DrawRectangle(null, pen, Region);
        }
    }
}
