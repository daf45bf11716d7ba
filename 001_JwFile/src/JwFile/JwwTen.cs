using System;
namespace JwFile
{
    public class JwwTen : JwwData
    {
        unsafe internal JwwTen(CDataTen* p, bool disp) : base((CData*)p, disp) { }

        /// <summary>
        /// Overwrites this point's native data with org's.
        /// </summary>
        unsafe public void CopyFrom(JwwTen org)
        {
            Module1.CopyDataTen((CDataTen*)m_pData, (CDataTen*)org.m_pData);
            GC.KeepAlive(this);
        }
    }
}
