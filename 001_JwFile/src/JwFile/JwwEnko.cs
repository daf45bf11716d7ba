using System;
namespace JwFile
{
    public class JwwEnko : JwwData
    {
        unsafe internal JwwEnko(CDataEnko* p, bool disp) : base((CData*)p, disp) { }

        /// <summary>
        /// Overwrites this arc's native data with org's.
        /// </summary>
        unsafe public void CopyFrom(JwwEnko org)
        {
            Module1.CopyDataEnko((CDataEnko*)m_pData, (CDataEnko*)org.m_pData);
            GC.KeepAlive(this);
        }
    }
}
