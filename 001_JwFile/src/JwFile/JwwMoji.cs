using System;

namespace JwFile
{
    public class JwwMoji : JwwData
    {
        unsafe internal JwwMoji(CDataMoji* p, bool disp) : base((CData*)p, disp) { }

        /// <summary>
        /// Overwrites this text item's native data with org's.
        /// </summary>
        unsafe public void CopyFrom(JwwMoji org)
        {
            Module1.CopyDataMoji((CDataMoji*)m_pData, (CDataMoji*)org.m_pData);
            GC.KeepAlive(this);
        }
    }
}
