using System;
namespace JwFile
{
    public partial class JwwEnko : JwwData
    {
        unsafe internal JwwEnko(CDataEnko* p, bool disp) : base((CData*)p, disp) { }

        /// <summary>
        /// A new arc with default attributes, owned by this wrapper.
        /// </summary>
        unsafe public JwwEnko() : this((CDataEnko*)Module1.NewData(Module1.KIND_ENKO), false) { }

        /// <summary>
        /// A deep copy of org, owned by this wrapper.
        /// </summary>
        unsafe public JwwEnko(JwwEnko org) : this((CDataEnko*)Module1.CloneData(org.m_pData), false) { }

        /// <summary>
        /// Overwrites this arc's native data with org's.
        /// </summary>
        unsafe public void CopyFrom(JwwEnko org)
        {
            Module1.CopyDataEnko((CDataEnko*)m_pData, (CDataEnko*)org.m_pData);
            GC.KeepAlive(this);
        }

        unsafe internal CDataEnko* m_pEnko => (CDataEnko*)m_pData;

        /// <summary>
        /// Centre.
        /// </summary>
        unsafe public double Start_x { get => m_pEnko->m_start_x; set => m_pEnko->m_start_x = value; }
        unsafe public double Start_y { get => m_pEnko->m_start_y; set => m_pEnko->m_start_y = value; }
        /// <summary>
        /// Radius (of the major axis for an ellipse).
        /// </summary>
        unsafe public double Hankei { get => m_pEnko->m_dHankei; set => m_pEnko->m_dHankei = value; }
        /// <summary>
        /// Start, sweep and tilt angles in radians.
        /// </summary>
        unsafe public double KaishiKaku { get => m_pEnko->m_radKaishiKaku; set => m_pEnko->m_radKaishiKaku = value; }
        unsafe public double EnkoKaku { get => m_pEnko->m_radEnkoKaku; set => m_pEnko->m_radEnkoKaku = value; }
        unsafe public double KatamukiKaku { get => m_pEnko->m_radKatamukiKaku; set => m_pEnko->m_radKatamukiKaku = value; }
        /// <summary>
        /// Flatness, minor / major axis (1 for a circle).
        /// </summary>
        unsafe public double HenpeiRitsu { get => m_pEnko->m_dHenpeiRitsu; set => m_pEnko->m_dHenpeiRitsu = value; }
        /// <summary>
        /// Non-zero for a full circle or ellipse.
        /// </summary>
        unsafe public int ZenEnFlg { get => m_pEnko->m_bZenEnFlg; set => m_pEnko->m_bZenEnFlg = value; }

        internal override string GeometryStr()
        {
            return "centre " + Pt(Start_x, Start_y) + " radius " + F(Hankei) + " start " + Deg(KaishiKaku) + " sweep " + Deg(EnkoKaku)
                + " tilt " + Deg(KatamukiKaku) + " flatness " + F(HenpeiRitsu) + (ZenEnFlg != 0 ? " full" : "");
        }
    }
}
