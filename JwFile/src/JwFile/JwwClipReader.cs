/*
 * Holds a clip reader's header, its flat list of items, its list of item lists and the native
 * reader pointer. GetBlockSize counts the item lists. Dispose calls the virtual Dispose(true) and
 * suppresses finalization.
 */
using System;
using System.Collections.Generic;

namespace JwFile
{
	public unsafe partial class JwwClipReader : System.IDisposable
	{
		protected JwwClipHeader m_Header;
		protected List<JwwData> m_DataList;
		protected List<JwwDataList> m_DataListList;
		protected CJwwClipReader* m_pReader;

		public JwwClipHeader Header => m_Header;
		public List<JwwData> DataList => m_DataList;
		public List<JwwDataList> DataListList => m_DataListList;

		public int GetBlockSize()
		{
			// The result equals DataListList.Count, so an empty list gives 0. KeepAlive holds this
			// object reachable until the count has been read.
			int count = m_DataListList.Count;
			GC.KeepAlive(this);
			return count;
		}

		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}

		public delegate void CompletedCallback(JwwClipReader sender);
	}
}
