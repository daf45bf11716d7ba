/*
 * Writer wrapper holding a native writer pointer and the header it writes; InitHeader copies
 * settings into that header.
 */
using System;
namespace JwFile
{
    public partial class JwwWriter : IDisposable
    {
        unsafe private CJwwWriter* m_pWriter;
        private JwwHeader m_Header;

        public JwwHeader Header
        {
            get { return m_Header; }
        }
        public void InitHeader(JwwHeader head)
        {
            // Copies into the existing header object, so references already taken from Header stay
            // current.
            m_Header.CopyHeader(head);
            GC.KeepAlive(this);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
