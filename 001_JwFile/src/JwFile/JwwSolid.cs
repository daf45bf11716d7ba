using System;

namespace JwFile
{
    public class JwwSolid : JwwData
    {
        unsafe internal JwwSolid(CDataSolid* p, bool disp) : base((CData*)p, disp) { }

        /// <summary>
        /// Overwrites this solid's native data with org's.
        /// </summary>
        unsafe public void CopyFrom(JwwSolid org)
        {
            Module1.CopyDataSolid((CDataSolid*)m_pData, (CDataSolid*)org.m_pData);
            GC.KeepAlive(this);
        }
    }
}
