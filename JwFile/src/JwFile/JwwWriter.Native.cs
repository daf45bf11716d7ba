using System;
using System.Collections.Generic;
using System.IO;

namespace JwFile
{
    public partial class JwwWriter
    {
        private List<JwwData> m_DataList = new List<JwwData>();
        private List<JwwDataList> m_DataListList = new List<JwwDataList>();
        private List<JwwImage> m_Images = new List<JwwImage>();

        /// <summary>
        /// A writer with its own new header; set it through Header or InitHeader.
        /// </summary>
        public JwwWriter()
        {
            m_Header = new JwwHeader();
        }

        /// <summary>
        /// The items to write, in order; the writer does not own them.
        /// </summary>
        public List<JwwData> DataList { get { return m_DataList; } }
        /// <summary>
        /// The block definitions to write; each JwwBlock.Number should match one's Number.
        /// </summary>
        public List<JwwDataList> DataListList { get { return m_DataListList; } }
        /// <summary>
        /// Embedded images, written only for version 700 and later.
        /// </summary>
        public List<JwwImage> Images { get { return m_Images; } }

        /// <summary>
        /// The .jww file's bytes: header (in the header's version), items, block definitions and,
        /// from version 700, the images. Strings are stored as the MBCS switch says.
        /// </summary>
        unsafe public byte[] ToArray()
        {
            JwArchive ar = new JwArchive(m_Header.Version);
            CObList images = default;
            try
            {
                foreach (JwwImage i in m_Images)
                    Module1.ListAdd(&images, i.m_pImage);
                Module1.SerializeJwwHeader(ar, m_Header.GetNativeHeader());
                Module1.StoreList(ar, m_DataList);
                Module1.StoreList(ar, m_DataListList);
                if (ar.Version >= 700)
                    Module1.SerializeImages(ar, &images);
            }
            finally
            {
                Module1.ListFree(&images, false);
            }
            GC.KeepAlive(this);
            return ar.ToArray();
        }

        public void Write(string path)
        {
            File.WriteAllBytes(path, ToArray());
        }

        /// <summary>
        /// Frees the writer's own header; the items and images stay with their owners.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                m_Header?.Dispose();
            m_Header = null;
        }
    }
}
