using System;
using System.IO;

namespace JwFile
{
	public unsafe partial class JwsReader
	{
		public JwsReader()
		{
		}

		/// <summary>
		/// Reads a .jws file: header, items and block definitions. progress gets the percentage read and
		/// stops the read (OperationCanceledException) by returning false; completed is called once
		/// everything is read. A file that is not a .jws or is cut short gives an InvalidDataException,
		/// a version newer than 700 a NotSupportedException.
		/// </summary>
		public void Read(string path, CompletedCallback completed = null, ProgressHandler progress = null)
		{
			Dispose(true);
			JwArchive ar = new JwArchive(File.ReadAllBytes(path), progress);
			CJwsReader* r = (CJwsReader*)Module1.@new((ulong)sizeof(CJwsReader));
			m_pReader = r;
			try
			{
				r->m_pHeader = Module1.ConstructJwsHeader((CJwsHeader*)Module1.@new((ulong)sizeof(CJwsHeader)));
				Module1.SerializeJwsHeader(ar, r->m_pHeader);
				ar.List(&r->m_DataList);
				ar.List(&r->m_DataListList);
			}
			catch
			{
				Dispose(true);
				throw;
			}
			m_Header = new JwsHeader(r->m_pHeader);
			m_DataList = Module1.WrapList(&r->m_DataList);
			m_DataListList = Module1.WrapList(&r->m_DataListList).ConvertAll(d => (JwwDataList)d);
			completed?.Invoke(this);
		}

		/// <summary>
		/// Frees the native reader with everything it read; the wrappers handed out become invalid.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			CJwsReader* r = m_pReader;
			if (r == null)
				return;
			m_pReader = null;
			if (r->m_pHeader != null)
			{
				Module1.DestructJwsHeader(r->m_pHeader);
				Module1.delete(r->m_pHeader, (ulong)sizeof(CJwsHeader));
			}
			Module1.ListFree(&r->m_DataList, true);
			Module1.ListFree(&r->m_DataListList, true);
			Module1.delete(r);
		}

		~JwsReader()
		{
			Dispose(false);
		}
	}
}
