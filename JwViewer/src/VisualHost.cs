using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using JwViewer.Properties;
using JwViewer.Shape;

namespace JwViewer
{
    /// <summary>
    /// The drawing surface: one DrawingVisual per layer (0-255) or, in trace mode, per shape kind
    /// (TraceLayer 256+), plus one on top for the selected shape. Coordinates are drawing units
    /// (paper mm, Y flipped by the shapes); the view is the RenderTransform, whose M11 is
    /// DrawContext.Scale.
    /// </summary>
    public class VisualHost : FrameworkElement
    {
        private readonly VisualCollection m_Visuals;
        private readonly SortedDictionary<int, DrawingVisual> m_Layers = new();
        private readonly Dictionary<int, List<JwShape>> m_Groups = new();
        private readonly HashSet<JwShape> m_Hidden = new();
        private readonly HashSet<int> m_Dirty = new();
        private readonly DrawingVisual m_Select = new();
        private Matrix m_Matrix = Matrix.Identity;
        private Rect? m_Pending;

        public List<JwShape> Shapes { get; private set; } = new();
        public bool Trace { get; private set; }
        public JwShape? Selected { get; private set; }
        /// <summary>Union of the bounds of every shape.</summary>
        public Rect Extent { get; private set; } = Rect.Empty;

        public VisualHost()
        {
            m_Visuals = new VisualCollection(this);
            RenderTransform = new MatrixTransform(m_Matrix);
        }
        protected override int VisualChildrenCount => m_Visuals.Count;
        protected override Visual GetVisualChild(int index) => m_Visuals[index];

        /// <summary>Takes the shapes of a drawing and draws them grouped by layer or by kind.</summary>
        public void SetShapes(List<JwShape> shapes, bool trace)
        {
            Shapes = shapes;
            Trace = trace;
            Selected = null;
            m_Hidden.Clear();
            m_Dirty.Clear();
            m_Groups.Clear();
            m_Layers.Clear();
            m_Visuals.Clear();
            Extent = Rect.Empty;
            foreach (var s in shapes)
            {
                int key = trace ? s.ShapeType : s.Layer;
                if (!m_Groups.TryGetValue(key, out var list))
                    m_Groups[key] = list = new List<JwShape>();
                list.Add(s);
                if (!s.Bounds.IsEmpty)
                    Extent = Rect.Union(Extent, s.Bounds);
            }
            foreach (var key in m_Groups.Keys)
                m_Layers[key] = new DrawingVisual();
            foreach (var v in m_Layers.Values)
                m_Visuals.Add(v);
            m_Visuals.Add(m_Select);
            Redraw();
        }

        /// <summary>Draws every layer again, e.g. after a colour or text setting changed.</summary>
        public void Redraw()
        {
            foreach (var key in m_Layers.Keys)
                Render(key);
            RenderSelect();
        }

        private void Render(int key)
        {
            using var dc = m_Layers[key].RenderOpen();
            foreach (var s in m_Groups[key])
                if (!m_Hidden.Contains(s))
                    Draw(dc, s);
        }

        private void RenderSelect()
        {
            using var dc = m_Select.RenderOpen();
            if (Selected == null)
                return;
            DrawContext.Select = true;
            try
            {
                Draw(dc, Selected);
                Selected.Border(dc);
            }
            finally { DrawContext.Select = false; }
        }

        /// <summary>
        /// Draws one shape through its own drawing method. A remnant image (JwwHatchShape) has none
        /// and shows its frame, unless Settings.ImageOrder leaves remnants undrawn.
        /// </summary>
        public static void Draw(DrawingContext dc, JwShape s)
        {
            switch (s)
            {
                case JwwDotShape d: d.Set(dc, null!); break;
                case JwwTextShape t: t.Set(dc, null!); break;
                case JwwSolidShape so: so.Set(dc, null!); break;
                case JwwDimShape di: di.Set(dc, null!); break;
                case JwwImageShape im: im.Set(dc, null!); break;
                case JwwBlockShape b: b.Set(dc, null!); break;
                case JwwLineShape l: Stroke(dc, s, l.Add); break;
                case JwwArcShape a: Stroke(dc, s, a.Add); break;
                case JwwHatchShape h when !Settings.Default.ImageOrder: h.Border(dc); break;
            }
        }

        private static void Stroke(DrawingContext dc, JwShape s, Action<StreamGeometryContext> add)
        {
            var geo = new StreamGeometry();
            using (var ctx = geo.Open())
                add(ctx);
            geo.Freeze();
            dc.DrawGeometry(null, DrawContext.PenColor(s.Color, s.Style, s.Width), geo);
        }

        /// <summary>
        /// Shows or hides one layer or trace class; with a shape, only that shape. Shape switches
        /// are collected and drawn once the tree click has finished.
        /// </summary>
        public void LayerSwitch(int layer, bool visible, JwShape? shape)
        {
            if (shape == null)
            {
                if (m_Layers.TryGetValue(layer, out var v))
                    v.Opacity = visible ? 1 : 0;
                return;
            }
            if (!(visible ? m_Hidden.Remove(shape) : m_Hidden.Add(shape)))
                return;
            int key = Trace ? shape.ShapeType : shape.Layer;
            if (m_Layers.ContainsKey(key) && m_Dirty.Add(key) && m_Dirty.Count == 1)
                Dispatcher.InvokeAsync(() =>
                {
                    foreach (var k in m_Dirty)
                        Render(k);
                    m_Dirty.Clear();
                }, DispatcherPriority.Background);
        }

        /// <summary>Draws the node's shape selected (red, with its frame) over the drawing; no shape clears it.</summary>
        public void ShapeDraw(TreeSource item)
        {
            Selected = item.Shape;
            RenderSelect();
        }

        /// <summary>True when the shape is drawn now: its layer and the shape itself are shown.</summary>
        public bool IsShown(JwShape s)
        {
            int key = Trace ? s.ShapeType : s.Layer;
            return m_Layers.TryGetValue(key, out var v) && 0 < v.Opacity && !m_Hidden.Contains(s)
                && !(s is JwwHatchShape && Settings.Default.ImageOrder)
                && !(s is JwwTextShape t && t.isHideText && !Settings.Default.HiddenText);
        }

        /// <summary>The shown shape nearest to p (drawing units), if it lies within tol.</summary>
        public JwShape? HitTest(Point p, double tol)
        {
            JwShape? best = null;
            foreach (var s in Shapes.Where(IsShown))
            {
                double d = s switch
                {
                    JwwDotShape x => x.GetDistanceToPoint(p),
                    JwwLineShape x => x.GetDistanceToPoint(p),
                    JwwTextShape x => x.GetDistanceToPoint(p),
                    JwwArcShape x => x.GetDistanceToPoint(p),
                    _ => s.Bounds.IsEmpty ? double.MaxValue : Math.Sqrt(
                        Math.Pow(Math.Max(0, Math.Max(s.Bounds.Left - p.X, p.X - s.Bounds.Right)), 2) +
                        Math.Pow(Math.Max(0, Math.Max(s.Bounds.Top - p.Y, p.Y - s.Bounds.Bottom)), 2)),
                };
                if (d <= tol)
                {
                    tol = d;
                    best = s;
                }
            }
            return best;
        }

        //---- view -------------------------------------------------------------

        private void SetMatrix(Matrix m)
        {
            // Text turns into boxes at or below BoxDraw, so crossing it needs a new drawing.
            bool redo = (DrawContext.BoxDraw < DrawContext.Scale) != (DrawContext.BoxDraw < m.M11);
            m_Matrix = m;
            RenderTransform = new MatrixTransform(m);
            DrawContext.Scale = m.M11;
            if (redo)
                Redraw();
        }

        private void Place(double scale, Point center)
        {
            SetMatrix(new Matrix(scale, 0, 0, scale, ActualWidth / 2 - scale * center.X, ActualHeight / 2 - scale * center.Y));
        }

        /// <summary>
        /// Fits r into the view. With record the new view is added to the view history
        /// (Settings.View), so it can be stepped back to.
        /// </summary>
        public void ZoomTo(Rect r, bool record)
        {
            if (r.IsEmpty || (r.Width <= 0 && r.Height <= 0))
                return;
            if (ActualWidth <= 0 || ActualHeight <= 0)
            {
                m_Pending = r;
                return;
            }
            Place(Math.Min(ActualWidth / r.Width, ActualHeight / r.Height) * 0.95, new Point(r.X + r.Width / 2, r.Y + r.Height / 2));
            if (record)
                Settings.Default.View.History.Add(View);
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            if (m_Pending is Rect r && 0 < ActualWidth && 0 < ActualHeight)
            {
                m_Pending = null;
                ZoomTo(r, false);
            }
        }

        /// <summary>Zooms by factor f about p (drawing units), keeping p under the mouse.</summary>
        public void ZoomAt(Point p, double f)
        {
            var m = m_Matrix;
            var q = m.Transform(p);
            m.ScaleAt(f, f, q.X, q.Y);
            SetMatrix(m);
        }

        /// <summary>Moves the view by v screen pixels.</summary>
        public void Pan(Vector v)
        {
            var m = m_Matrix;
            m.Translate(v.X, v.Y);
            SetMatrix(m);
        }

        /// <summary>The shown area, its scale and centre; setting it shows that view again.</summary>
        public ViewState View
        {
            get
            {
                var inv = m_Matrix;
                inv.Invert();
                var r = new Rect(inv.Transform(new Point(0, 0)), inv.Transform(new Point(ActualWidth, ActualHeight)));
                return new ViewState(r, m_Matrix.M11, new Point(r.X + r.Width / 2, r.Y + r.Height / 2));
            }
            set
            {
                if (0 < ActualWidth && 0 < ActualHeight)
                    Place(value.Scale, value.ViewCenter);
                else
                    m_Pending = value.LogicalBounds;
            }
        }

        /// <summary>Writes the shown layers, fitted into size x size pixels, as a PNG file.</summary>
        public bool SaveVisualHostAsImage(string path, int size)
        {
            var b = Extent;
            if (b.IsEmpty || b.Width <= 0 || b.Height <= 0)
                return false;
            double s = Math.Min(size / b.Width, size / b.Height);
            var dv = new DrawingVisual();
            using (var dc = dv.RenderOpen())
            {
                dc.DrawRectangle(new SolidColorBrush(DrawContext.BackColor), null, new Rect(0, 0, size, size));
                dc.PushTransform(new MatrixTransform(s, 0, 0, s, (size - s * b.Width) / 2 - s * b.X, (size - s * b.Height) / 2 - s * b.Y));
                foreach (var v in m_Layers.Values)
                    if (0 < v.Opacity && v.Drawing != null)
                        dc.DrawDrawing(v.Drawing);
                dc.Pop();
            }
            var bmp = new RenderTargetBitmap(size, size, 96, 96, PixelFormats.Pbgra32);
            bmp.Render(dv);
            var enc = new PngBitmapEncoder();
            enc.Frames.Add(BitmapFrame.Create(bmp));
            using var fs = File.Create(path);
            enc.Save(fs);
            return true;
        }
    }
}
