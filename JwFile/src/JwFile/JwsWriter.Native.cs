using System;
using System.Collections.Generic;
using System.IO;

namespace JwFile
{
	public unsafe partial class JwsWriter
	{
		List<JwwData> m_DataList = new List<JwwData>();
		List<JwwDataList> m_DataListList = new List<JwwDataList>();

		/// <summary>
		/// A writer with a header of its own (version 600, see JwsHeader) and empty lists.
		/// </summary>
		public JwsWriter()
		{
			m_Header = new JwsHeader();
		}

		/// <summary>
		/// The items to write; the writer keeps no copies, so they must stay live until Write.
		/// </summary>
		public List<JwwData> DataList => m_DataList;
		public List<JwwDataList> DataListList => m_DataListList;

		/// <summary>
		/// Writes the header, the items and the block definitions as a .jws file, with the header's
		/// version; strings as MBCS chooses.
		/// </summary>
		public void Write(string path)
		{
			JwArchive ar = new JwArchive(m_Header.Version);
			Module1.SerializeJwsHeader(ar, m_Header.GetNativeHeader());
			Module1.StoreList(ar, m_DataList);
			Module1.StoreList(ar, m_DataListList);
			File.WriteAllBytes(path, ar.ToArray());
			GC.KeepAlive(this);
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
