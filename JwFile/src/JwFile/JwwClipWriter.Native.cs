using System;
using System.Collections.Generic;

namespace JwFile
{
	public unsafe partial class JwwClipWriter
	{
		List<JwwData> m_DataList = new List<JwwData>();
		List<JwwDataList> m_DataListList = new List<JwwDataList>();

		/// <summary>
		/// A writer with a header of its own and empty lists.
		/// </summary>
		public JwwClipWriter()
		{
			m_Header = new JwwClipHeader();
		}

		/// <summary>
		/// The items to write; the writer keeps no copies, so they must stay live until ToArray.
		/// </summary>
		public List<JwwData> DataList => m_DataList;
		public List<JwwDataList> DataListList => m_DataListList;

		/// <summary>
		/// The clipboard data for a caller to put on the clipboard: header (version Header.Version),
		/// items and block definitions; strings as MBCS chooses.
		/// </summary>
		public byte[] ToArray()
		{
			JwArchive ar = new JwArchive(m_Header.Version);
			Module1.SerializeJwwClipHeader(ar, m_Header.GetNativeHeader());
			Module1.StoreList(ar, m_DataList);
			Module1.StoreList(ar, m_DataListList);
			GC.KeepAlive(this);
			return ar.ToArray();
		}

		/// <summary>
		/// Frees the writer's own header; the items belong to the caller.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
				m_Header.Dispose();
		}
	}
}
