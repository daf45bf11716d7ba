/*
 * A managed reader result: the header, the item list, block definitions and images, over a native
 * reader reached through m_pReader. The properties return the stored objects directly, so callers
 * share them rather than copy them.
 */
using System;
using System.Collections.Generic;

namespace JwFile
{
    public partial class JwwReader : IDisposable
    {
        public delegate void CompletedCallback(JwwReader sender);
        protected JwwHeader m_Header;
        protected List<JwwData> m_DataList;
        protected List<JwwDataList> m_DataListList;
        protected JwwImage[] m_Images;
        unsafe protected CJwwReader* m_pReader;
        public JwwHeader Header
        {
            get
            {
                return m_Header;
            }
        }
        public List<JwwData> DataList { get { return m_DataList; } }
        public List<JwwDataList> DataListList { get { return m_DataListList; } }
        public JwwImage[] Images { get { return m_Images; } }

        /// <summary>
        /// Counts block definitions; it throws NullReferenceException if the list has not been set.
        /// </summary>
        public int GetBlockSize()
        {
            int count = m_DataListList.Count;
            GC.KeepAlive(this);
            return count;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
