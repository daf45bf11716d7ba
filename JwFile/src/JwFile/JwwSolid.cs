using System;

namespace JwFile
{
    public class JwwSolid : JwwData
    {
        unsafe internal JwwSolid(CDataSolid* p, bool disp) : base((CData*)p, disp) { }

        /// <summary>
        /// A new solid with default attributes, owned by this wrapper.
        /// </summary>
        unsafe public JwwSolid() : this((CDataSolid*)Module1.NewData(Module1.KIND_SOLID), false) { }

        /// <summary>
        /// A deep copy of org, owned by this wrapper.
        /// </summary>
        unsafe public JwwSolid(JwwSolid org) : this((CDataSolid*)Module1.CloneData(org.m_pData), false) { }

        /// <summary>
        /// Overwrites this solid's native data with org's.
        /// </summary>
        unsafe public void CopyFrom(JwwSolid org)
        {
            Module1.CopyDataSolid((CDataSolid*)m_pData, (CDataSolid*)org.m_pData);
            GC.KeepAlive(this);
        }

        unsafe internal CDataSolid* m_pSolid => (CDataSolid*)m_pData;

        /// <summary>
        /// Corners 1 (Start), 4 (End), 2 and 3; for a circle solid (PenStyle above 100): centre,
        /// radius and flatness, tilt and start angle, sweep and mode.
        /// </summary>
        unsafe public double Start_x { get => m_pSolid->m_start_x; set => m_pSolid->m_start_x = value; }
        unsafe public double Start_y { get => m_pSolid->m_start_y; set => m_pSolid->m_start_y = value; }
        unsafe public double End_x { get => m_pSolid->m_end_x; set => m_pSolid->m_end_x = value; }
        unsafe public double End_y { get => m_pSolid->m_end_y; set => m_pSolid->m_end_y = value; }
        unsafe public double DPoint2_x { get => m_pSolid->m_DPoint2_x; set => m_pSolid->m_DPoint2_x = value; }
        unsafe public double DPoint2_y { get => m_pSolid->m_DPoint2_y; set => m_pSolid->m_DPoint2_y = value; }
        unsafe public double DPoint3_x { get => m_pSolid->m_DPoint3_x; set => m_pSolid->m_DPoint3_x = value; }
        unsafe public double DPoint3_y { get => m_pSolid->m_DPoint3_y; set => m_pSolid->m_DPoint3_y = value; }
        /// <summary>
        /// Fill colour (COLORREF 0x00BBGGRR), stored only when PenColor is 10.
        /// </summary>
        unsafe public int Color { get => m_pSolid->m_Color; set => m_pSolid->m_Color = value; }

        internal override string GeometryStr()
        {
            string s = PenStyle > 100
                ? "centre " + Pt(Start_x, Start_y) + " radius " + F(End_x) + " flatness " + F(End_y) + " tilt " + Deg(DPoint2_x)
                    + " start " + Deg(DPoint2_y) + " sweep " + Deg(DPoint3_x) + " mode " + F(DPoint3_y)
                : "points " + Pt(Start_x, Start_y) + " " + Pt(DPoint2_x, DPoint2_y) + " " + Pt(DPoint3_x, DPoint3_y) + " " + Pt(End_x, End_y);
            return PenColor == 10 ? s + " colour 0x" + Color.ToString("X6") : s;
        }
    }
}
