using System;
namespace JwFile
{
    public partial class JwwTen : JwwData
    {
        unsafe internal JwwTen(CDataTen* p, bool disp) : base((CData*)p, disp) { }

        /// <summary>
        /// A new point with default attributes, owned by this wrapper.
        /// </summary>
        unsafe public JwwTen() : this((CDataTen*)Module1.NewData(Module1.KIND_TEN), false) { }

        /// <summary>
        /// A deep copy of org, owned by this wrapper.
        /// </summary>
        unsafe public JwwTen(JwwTen org) : this((CDataTen*)Module1.CloneData(org.m_pData), false) { }

        /// <summary>
        /// Overwrites this point's native data with org's.
        /// </summary>
        unsafe public void CopyFrom(JwwTen org)
        {
            Module1.CopyDataTen((CDataTen*)m_pData, (CDataTen*)org.m_pData);
            GC.KeepAlive(this);
        }

        unsafe internal CDataTen* m_pTen => (CDataTen*)m_pData;

        unsafe public double Start_x { get => m_pTen->m_start_x; set => m_pTen->m_start_x = value; }
        unsafe public double Start_y { get => m_pTen->m_start_y; set => m_pTen->m_start_y = value; }
        /// <summary>
        /// Non-zero for a temporary point.
        /// </summary>
        unsafe public int Kariten { get => m_pTen->m_bKariten; set => m_pTen->m_bKariten = value; }
        /// <summary>
        /// Marker code, rotation (radians) and scale; stored only when PenStyle is 100.
        /// </summary>
        unsafe public int Code { get => m_pTen->m_nCode; set => m_pTen->m_nCode = value; }
        unsafe public double KaitenKaku { get => m_pTen->m_radKaitenKaku; set => m_pTen->m_radKaitenKaku = value; }
        unsafe public double Bairitu { get => m_pTen->m_dBairitsu; set => m_pTen->m_dBairitsu = value; }

        internal override string GeometryStr()
        {
            string s = "point " + Pt(Start_x, Start_y) + (Kariten != 0 ? " temporary" : "");
            return PenStyle == 100 ? s + " code " + Code + " angle " + Deg(KaitenKaku) + " scale " + F(Bairitu) : s;
        }
    }
}
