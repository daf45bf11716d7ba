/*
 * Holds a JWS reader's header, its flat list of items, its list of item lists and the native
 * reader pointer. GetBlockSize reports how many item lists there are. Dispose calls the virtual
 * Dispose(true) and suppresses finalization.
 */
using System;
using System.Collections.Generic;

namespace JwFile
{
	public unsafe partial class JwsReader : System.IDisposable
	{
		protected JwsHeader m_Header;
		protected List<JwwData> m_DataList;
		protected List<JwwDataList> m_DataListList;
		protected CJwsReader* m_pReader;

		public JwsHeader Header => m_Header;
		public List<JwwData> DataList => m_DataList;
		public List<JwwDataList> DataListList => m_DataListList;

		public int GetBlockSize()
		{
			// The block count is simply the number of entries in DataListList. With three item
			// lists, the result is 3.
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

		public delegate void CompletedCallback(JwsReader sender);
	}
}
