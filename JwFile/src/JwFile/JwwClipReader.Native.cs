using System;

namespace JwFile
{
	public unsafe partial class JwwClipReader
	{
		public JwwClipReader()
		{
		}

		/// <summary>
		/// Reads JWW clipboard data, the bytes a caller took from the clipboard: header (its version
		/// becomes Header.Version), items and block definitions. progress and completed as for a file
		/// reader. Data cut short or not of this kind gives an InvalidDataException, a version newer
		/// than 700 a NotSupportedException.
		/// </summary>
		public void Read(byte[] data, CompletedCallback completed = null, ProgressHandler progress = null)
		{
			Dispose(true);
			JwArchive ar = new JwArchive(data, progress);
			CJwwClipReader* r = (CJwwClipReader*)Module1.@new((ulong)sizeof(CJwwClipReader));
			m_pReader = r;
			try
			{
				r->m_pHeader = Module1.ConstructJwwClipHeader((CJwwClipHeader*)Module1.@new((ulong)sizeof(CJwwClipHeader)));
				Module1.SerializeJwwClipHeader(ar, r->m_pHeader);
				ar.List(&r->m_DataList);
				ar.List(&r->m_DataListList);
			}
			catch
			{
				Dispose(true);
				throw;
			}
			m_Header = new JwwClipHeader(r->m_pHeader);
			m_DataList = Module1.WrapList(&r->m_DataList);
			m_DataListList = Module1.WrapList(&r->m_DataListList).ConvertAll(d => (JwwDataList)d);
			completed?.Invoke(this);
		}

		/// <summary>
		/// Frees the native reader with everything it read; the wrappers handed out become invalid.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			CJwwClipReader* r = m_pReader;
			if (r == null)
				return;
			m_pReader = null;
			if (r->m_pHeader != null)
			{
				Module1.DestructJwwClipHeader(r->m_pHeader);
				Module1.delete(r->m_pHeader, (ulong)sizeof(CJwwClipHeader));
			}
			Module1.ListFree(&r->m_DataList, true);
			Module1.ListFree(&r->m_DataListList, true);
			Module1.delete(r);
		}

		~JwwClipReader()
		{
			Dispose(false);
		}
	}
}
