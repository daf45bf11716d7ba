using System;
using System.IO;
using System.Runtime.InteropServices;

namespace JwFile
{
    public partial class JwwReader
    {
        public JwwReader()
        {
        }

        /// <summary>
        /// Reads a .jww file: header, items, block definitions and embedded images. progress gets the
        /// percentage read and stops the read (OperationCanceledException) by returning false; completed
        /// is called once everything is read. A file that is not a .jww or is cut short gives an
        /// InvalidDataException, a version newer than 700 a NotSupportedException.
        /// </summary>
        unsafe public void Read(string path, CompletedCallback completed = null, ProgressHandler progress = null)
        {
            Dispose(true);
            JwArchive ar = new JwArchive(File.ReadAllBytes(path), progress);
            CJwwReader* r = (CJwwReader*)Module1.@new((ulong)sizeof(CJwwReader));
            m_pReader = r;
            try
            {
                r->m_pHeader = Module1.ConstructJwwHeader((CJwwHeader*)Module1.@new((ulong)sizeof(CJwwHeader)));
                Module1.SerializeJwwHeader(ar, r->m_pHeader);
                ar.List(&r->m_DataList);
                ar.List(&r->m_DataListList);
                if (ar.Version >= 700)
                    Module1.SerializeImages(ar, &r->m_Images);
            }
            catch
            {
                Dispose(true);
                throw;
            }
            m_Header = new JwwHeader(r->m_pHeader);
            m_DataList = Module1.WrapList(&r->m_DataList);
            m_DataListList = Module1.WrapList(&r->m_DataListList).ConvertAll(d => (JwwDataList)d);
            m_Images = new JwwImage[r->m_Images.m_nCount];
            for (int i = 0; i < m_Images.Length; i++)
                m_Images[i] = new JwwImage((CJwwImage*)r->m_Images.m_pItems[i]);
            completed?.Invoke(this);
        }

        /// <summary>
        /// Frees the native reader with everything it read; the wrappers handed out become invalid.
        /// </summary>
        unsafe protected virtual void Dispose(bool disposing)
        {
            CJwwReader* r = m_pReader;
            if (r == null)
                return;
            m_pReader = null;
            Module1.DeleteJwwHeader(r->m_pHeader);
            Module1.ListFree(&r->m_DataList, true);
            Module1.ListFree(&r->m_DataListList, true);
            for (int i = 0; i < r->m_Images.m_nCount; i++)
                Module1.DeleteImage((CJwwImage*)r->m_Images.m_pItems[i]);
            Module1.ListFree(&r->m_Images, false);
            NativeMemory.Free(r);
        }

        ~JwwReader()
        {
            Dispose(false);
        }
    }
}
