using System;

namespace JwFile
{
    public class JwwBlock : JwwData
    {
        unsafe internal JwwBlock(CDataBlock* p, bool disp) : base((CData*)p, disp) { }

        /// <summary>
        /// Overwrites this block item's native data with org's.
        /// </summary>
        unsafe public void CopyFrom(JwwBlock org)
        {
            Module1.CopyDataBlock((CDataBlock*)m_pData, (CDataBlock*)org.m_pData);
            GC.KeepAlive(this);
        }
    }
}
