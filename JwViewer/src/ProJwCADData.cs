/*
 * Declares two code enums: SPECIALSTR gives its members explicit values 0 through 10, and Marker
 * lists arrow kinds with non-negative values and point shapes with negative ones.
 */
using System.IO.Compression;
using System.Windows;
using System.Windows.Controls;

using ControlLibrary;
using static ControlLibrary.Libs;



namespace JwViewer
{
    public enum SPECIALSTR
    {
        NONE = 0,
        UPPER = 1,
        DOWN = 2,
        CENTER = 3,
        C1_KASANE = 4,
        C2_KASANE = 5,
        B1_KASANE = 6,
        B2_KASANE = 7,
        B3_KASANE = 8,
        SHRINK = 9,
        SPACING = 10
    }
}

namespace JwViewer.Shape
{
    public enum Marker
    {
        /// <summary>
        /// NONE is 0 and the arrow kinds after it take 1 through 11 implicitly, ending with
        /// ARROW_TRIANGLE3 at 11, so the point shapes set from -7 to -1 below never share a value
        /// with them.
        /// </summary>
        NONE,
        // 矢印の種類:
        ARROW_TRIANGLE1,
        ARROW_BOX1,
        ARROW_DOT1,
        ARROW_DOT2,
        ARROW_BOX2,
        ARROW_TRIANGLE2,
        ARROW_DOT3,

        INTEGRAL,//インテグラル
        ARROW_DOUBLE,
        SLASH,//スラッシュ
        ARROW_TRIANGLE3,//１／２と中心ﾏｰｸ用矢印

        // 点の形状:
        CROSS = -7,
        TRIANGLE = -6,
        SQUARE = -5,
        PLUS = -4,
        DOT = -3,
        CIRCLE = -2,
        ASTERISK = -1,
    };
}
