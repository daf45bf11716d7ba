namespace JwFile
{
    /// <summary>
    /// A line from Start to End.
    /// </summary>
    public partial class JwwSen : JwwData
    {
        unsafe internal JwwSen(CDataSen* p, bool disp) : base((CData*)p, disp) { }

        /// <summary>
        /// A new line with default attributes, owned by this wrapper.
        /// </summary>
        unsafe public JwwSen() : this((CDataSen*)Module1.NewData(Module1.KIND_SEN), false) { }

        /// <summary>
        /// A deep copy of org, owned by this wrapper.
        /// </summary>
        unsafe public JwwSen(JwwSen org) : this((CDataSen*)Module1.CloneData(org.m_pData), false) { }

        unsafe internal CDataSen* m_pSen => (CDataSen*)m_pData;

        unsafe public double Start_x { get => m_pSen->m_start_x; set => m_pSen->m_start_x = value; }
        unsafe public double Start_y { get => m_pSen->m_start_y; set => m_pSen->m_start_y = value; }
        unsafe public double End_x { get => m_pSen->m_end_x; set => m_pSen->m_end_x = value; }
        unsafe public double End_y { get => m_pSen->m_end_y; set => m_pSen->m_end_y = value; }

        internal override string GeometryStr()
        {
            return "start " + Pt(Start_x, Start_y) + " end " + Pt(End_x, End_y);
        }
    }
}
