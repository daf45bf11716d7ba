using System;

namespace JwFile
{
    /// <summary>
    /// A line from Start to End.
    /// </summary>
    public class JwwSen : JwwData
    {
        unsafe internal JwwSen(CDataSen* p, bool disp) : base((CData*)p, disp) { }

        /// <summary>
        /// Overwrites this line's native data with org's.
        /// </summary>
        unsafe public void CopyFrom(JwwSen org)
        {
            Module1.CopyDataSen((CDataSen*)m_pData, (CDataSen*)org.m_pData);
            GC.KeepAlive(this);
        }
    }
}
