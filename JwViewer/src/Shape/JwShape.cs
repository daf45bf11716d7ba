/*
 * Holds the state and behavior shared by drawing shapes: a bounding rectangle plus layer, color,
 * line style and width, and abstract members through which each concrete shape builds its JWW
 * record and its attribute, simple and detail texts. The bounds outline can be drawn in red
 * straight to a DrawingContext or appended to a caller's StreamGeometry through
 * Helpers.RectBounds. ShapeType and Name classify an instance by its runtime type into a
 * TraceLayer code and a resource string, and TraceName maps a code back to that string. One static
 * JwcOffset value is shared by every shape.
 */
using System.IO.Compression;
using System.Windows;
using System.Windows.Media;

namespace JwViewer.Shape {
    /// <summary>
    /// 図形データの基本クラス
    /// </summary>
    public abstract class JwShape {
        /// <summary>
        /// Starts as Rect.Empty, so a shape whose bounds were never assigned reports IsEmpty true;
        /// subclasses may write this protected field directly instead of going through Bounds.
        /// </summary>
        protected Rect m_Bounds = Rect.Empty;
        /// <summary>
        /// Layer, color, style and width are plain integers stored without any range check; their
        /// meaning comes from whoever sets them.
        /// </summary>
        protected int m_Layer;
        protected int m_Color;
        protected int m_Style;
        protected int m_Width;

        //--------

        public abstract JwFile.JwwData CreateJwwData ();

        //--------

        // 各種情報 ========================================
        public abstract string Attrib ();       // 属性情報
        public abstract string Simple ();       // 形状情報（簡易）
        public abstract string Detail ();       // 形状情報（詳細）

        /// <summary>
        /// 境界
        /// </summary>
        public Rect Bounds {
            set {
                m_Bounds = value;
            }
            get {
                return m_Bounds;
            }
        }
        /// <summary>
        /// レイヤ
        /// </summary>
        public int Layer {
            set {
                m_Layer = value;
            }
            get {
                return m_Layer;
            }
        }
        /// <summary>
        /// 色
        /// </summary>
        public int Color {
            set {
                m_Color = value;
            }
            get {
                return m_Color;
            }
        }
        /// <summary>
        /// 線種
        /// </summary>
        public int Style {
            set {
                m_Style = value;
            }
            get {
                return m_Style;
            }
        }
        /// <summary>
        /// 線幅
        /// </summary>
        public int Width {
            set {
                m_Width = value;
            }
            get {
                return m_Width;
            }
        }
        /// <summary>
        /// 境界矩形の描画
        /// </summary>
        public void Border (DrawingContext dc) {
            // The pen width is 0.5 divided by DrawContext.Scale, so Scale 2 gives 0.25 and Scale
            // 0.5 gives 1, keeping width times scale at 0.5.
            dc.DrawRectangle (
                null, new Pen (Brushes.Red, 0.5 / DrawContext.Scale),
                m_Bounds
                );
        }
        /// <summary>
        /// 境界矩形の描画
        /// </summary>
        public void Border (StreamGeometryContext ctx) {
            // Appends the rectangle to a geometry the caller is building instead of drawing it, so
            // outlines of many shapes can share one geometry; the caller opens and closes the
            // context.
            Helpers.RectBounds (ctx, m_Bounds);
        }
        // 表紙情報 ========================================
        /// <summary>
        /// 図形の属性識別子の取得
        /// </summary>
        public int ShapeType {
            get {
                // Type patterns also match classes derived from a listed type, and the first
                // matching case wins; a shape that matches none of them falls through to
                // L_UNKNOWN.
                switch (this) {
                    case JwwDotShape _:     return (int)TraceLayer.L_POINT;   // 点
                    case JwwLineShape _:    return (int)TraceLayer.L_LINE;   // 線
                    case JwwArcShape _:     return (int)TraceLayer.L_CURVE;   // 円
                    case JwwDimShape _:     return (int)TraceLayer.L_DIMEN;   // 寸法
                    case JwwTextShape _:    return (int)TraceLayer.L_TEXT;   // 文字
                    case JwwImageShape _:   return (int)TraceLayer.L_IMAGE;   // 画像
                    case JwwHatchShape _:   return (int)TraceLayer.L_HATCH;   // ハッチ
                    case JwwSolidShape _:   return (int)TraceLayer.L_SOLID;   // ソリッド
                    case JwwBlockShape _:   return (int)TraceLayer.L_BLOCK;   // ブロック
                }
                return (int)TraceLayer.L_UNKNOWN;   // ?
            }
        }
        public string Name {
            get {
                // Checks the types in the same order as ShapeType but returns a resource string
                // for display; unmatched shapes get "?".
                switch (this) {
                    case JwwDotShape _:     return Properties.Resources.L_POINT;
                    case JwwLineShape _:    return Properties.Resources.L_LINE;
                    case JwwArcShape _:     return Properties.Resources.L_CURVE;
                    case JwwDimShape _:     return Properties.Resources.L_DIMEN;
                    case JwwTextShape _:    return Properties.Resources.L_TEXT;
                    case JwwImageShape _:   return Properties.Resources.L_IMAGE;
                    case JwwHatchShape _:   return Properties.Resources.L_NOIMAGE;
                    case JwwSolidShape _:   return Properties.Resources.L_SOLID;
                    case JwwBlockShape _:   return Properties.Resources.L_BLOCK;
                }
                return "?";
            }
        }
        public static string TraceName (int trace) {
            // Reverse lookup from a ShapeType code to the same string Name returns for that type,
            // so a stored code can be labeled without a shape instance; any other code gives "?".
            switch (trace) {
                case (int)TraceLayer.L_POINT: return Properties.Resources.L_POINT;
                case (int)TraceLayer.L_LINE: return Properties.Resources.L_LINE;
                case (int)TraceLayer.L_CURVE: return Properties.Resources.L_CURVE;
                case (int)TraceLayer.L_DIMEN: return Properties.Resources.L_DIMEN;
                case (int)TraceLayer.L_TEXT: return Properties.Resources.L_TEXT;
                case (int)TraceLayer.L_IMAGE: return Properties.Resources.L_IMAGE;
                case (int)TraceLayer.L_HATCH: return Properties.Resources.L_NOIMAGE;
                case (int)TraceLayer.L_SOLID: return Properties.Resources.L_SOLID;
                case (int)TraceLayer.L_BLOCK: return Properties.Resources.L_BLOCK;
            }
            return "?";
        }
        /// <summary>
        /// ＪＷＣ相対距離指定前提のオフセット値（Ｘ・Ｙ）
        /// </summary>
        public static double JwcOffset = 230;
    }
}
