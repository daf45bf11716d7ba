using System.Windows;

namespace JwViewer
{
    /// <summary>
    /// One entry of the view history: the shown area in drawing coordinates, the zoom scale and
    /// the view centre.
    /// </summary>
    public class ViewState
    {
        public Rect LogicalBounds { get; }
        public double Scale { get; }
        public Point ViewCenter { get; }

        public ViewState(Rect logicalBounds, double scale, Point viewCenter)
        {
            LogicalBounds = logicalBounds;
            Scale = scale;
            ViewCenter = viewCenter;
        }
    }
}
