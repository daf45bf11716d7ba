using System;

namespace JwFile
{
    public partial class JwwMoji : JwwData
    {
        unsafe internal JwwMoji(CDataMoji* p, bool disp) : base((CData*)p, disp) { }

        /// <summary>
        /// A new text with default attributes, owned by this wrapper.
        /// </summary>
        unsafe public JwwMoji() : this((CDataMoji*)Module1.NewData(Module1.KIND_MOJI), false) { }

        /// <summary>
        /// A deep copy of org, owned by this wrapper.
        /// </summary>
        unsafe public JwwMoji(JwwMoji org) : this((CDataMoji*)Module1.CloneData(org.m_pData), false) { }

        /// <summary>
        /// Overwrites this text item's native data with org's.
        /// </summary>
        unsafe public void CopyFrom(JwwMoji org)
        {
            Module1.CopyDataMoji((CDataMoji*)m_pData, (CDataMoji*)org.m_pData);
            GC.KeepAlive(this);
        }

        unsafe internal CDataMoji* m_pMoji => (CDataMoji*)m_pData;

        /// <summary>
        /// Baseline from the anchor to the end of the string.
        /// </summary>
        unsafe public double Start_x { get => m_pMoji->m_start_x; set => m_pMoji->m_start_x = value; }
        unsafe public double Start_y { get => m_pMoji->m_start_y; set => m_pMoji->m_start_y = value; }
        unsafe public double End_x { get => m_pMoji->m_end_x; set => m_pMoji->m_end_x = value; }
        unsafe public double End_y { get => m_pMoji->m_end_y; set => m_pMoji->m_end_y = value; }
        /// <summary>
        /// Text type (0 free, 1-10 preset) plus the style offsets 10000 / 20000.
        /// </summary>
        unsafe public int MojiShu { get => m_pMoji->m_nMojiShu; set => m_pMoji->m_nMojiShu = value; }
        /// <summary>
        /// Character width, height and spacing in paper mm; angle in degrees.
        /// </summary>
        unsafe public double SizeW { get => m_pMoji->m_dSizeX; set => m_pMoji->m_dSizeX = value; }
        unsafe public double SizeH { get => m_pMoji->m_dSizeY; set => m_pMoji->m_dSizeY = value; }
        unsafe public double Kankaku { get => m_pMoji->m_dKankaku; set => m_pMoji->m_dKankaku = value; }
        unsafe public double Kakudo { get => m_pMoji->m_degKakudo; set => m_pMoji->m_degKakudo = value; }
        unsafe public string FontName { get => Module1.GetString(&m_pMoji->m_strFontName); set => Module1.SetString(&m_pMoji->m_strFontName, value); }
        unsafe public string Text { get => Module1.GetString(&m_pMoji->m_string); set => Module1.SetString(&m_pMoji->m_string, value); }

        /// <summary>
        /// True for an internal setting text of JW_CAD ("Key = value" placed at (0, -1000)), which is
        /// not drawing content.
        /// </summary>
        public bool HideText
        {
            get { return Start_x == 0 && Start_y == -1000 && Text.Contains(" = "); }
        }

        internal override string GeometryStr()
        {
            return "start " + Pt(Start_x, Start_y) + " end " + Pt(End_x, End_y) + " type " + MojiShu + " size " + F(SizeW) + "x" + F(SizeH)
                + " spacing " + F(Kankaku) + " angle " + F(Kakudo) + "° font \"" + FontName + "\" text \"" + Text + "\"";
        }
    }
}
