/*
 * Managed wrapper for a dimension item. The constructor builds eight child wrappers, each given
 * the address of one sub-record inside the dimension's native record and the flag true, so all of
 * them read and write that same memory. The properties return these children, and GeometryStr
 * describes the dimension by its line's geometry and its text.
 */
using System;

namespace JwFile
{
    public class JwwSunpou : JwwData
    {
        /// <summary>
        /// The children stay valid only as long as this dimension's native record does.
        /// </summary>
        private JwwSen m_Line;
        private JwwMoji m_Text;
        private JwwSen m_SenHo1;
        private JwwSen m_SenHo2;
        private JwwTen m_Ten1;
        private JwwTen m_Ten2;
        private JwwTen m_TenHo1;
        private JwwTen m_TenHo2;

        /// <summary>
        /// The sub-item wrappers point into this dimension's own record and never free it.
        /// </summary>
        unsafe internal JwwSunpou(CDataSunpou* p, bool disp) : base((CData*)p, disp)
        {
            m_Line = new JwwSen(&p->m_Sen, true);
            m_Text = new JwwMoji(&p->m_Moji, true);
            m_SenHo1 = new JwwSen(&p->m_SenHo1, true);
            m_SenHo2 = new JwwSen(&p->m_SenHo2, true);
            m_Ten1 = new JwwTen(&p->m_Ten1, true);
            m_Ten2 = new JwwTen(&p->m_Ten2, true);
            m_TenHo1 = new JwwTen(&p->m_TenHo1, true);
            m_TenHo2 = new JwwTen(&p->m_TenHo2, true);
        }

        /// <summary>
        /// A new dimension with default attributes, owned by this wrapper.
        /// </summary>
        unsafe public JwwSunpou() : this((CDataSunpou*)Module1.NewData(Module1.KIND_SUNPOU), false) { }

        /// <summary>
        /// A deep copy of org, owned by this wrapper.
        /// </summary>
        unsafe public JwwSunpou(JwwSunpou org) : this((CDataSunpou*)Module1.CloneData(org.m_pData), false) { }

        /// <summary>
        /// Copies org's native record into this one in place; because the children hold addresses
        /// inside that record, they see whatever the copy writes.
        /// </summary>
        unsafe public void CopyFrom(JwwSunpou org)
        {
            Module1.CopyDataSunpou((CDataSunpou*)m_pData, (CDataSunpou*)org.m_pData);
            GC.KeepAlive(this);
        }

        public JwwSen Line { get { return m_Line; } }
        public JwwMoji Text { get { return m_Text; } }
        public JwwSen SenHojo1 { get { return m_SenHo1; } }
        public JwwSen SenHojo2 { get { return m_SenHo2; } }
        public JwwTen Ten1 { get { return m_Ten1; } }
        public JwwTen Ten2 { get { return m_Ten2; } }
        public JwwTen TenHojo1 { get { return m_TenHo1; } }
        public JwwTen TenHojo2 { get { return m_TenHo2; } }

        internal override string GeometryStr()
        {
            // Uses only the line and the text; the auxiliary lines and the points are left out.
            return "line " + m_Line.GeometryStr() + " value \"" + m_Text.Text + "\"";
        }
    }
}
