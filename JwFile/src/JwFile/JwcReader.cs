/*
 * Holds a JWC reader's header, its list of data items and the native reader pointer. Dispose calls
 * the virtual Dispose(true) and suppresses finalization. CompletedCallback is a delegate type that
 * receives the reader.
 */
using System;
using System.Collections.Generic;

namespace JwFile
{
	public unsafe partial class JwcReader : System.IDisposable
	{
		protected JwcHeader m_Header;
		protected List<JwcData> m_DataList;
		protected CJwcReader* m_pReader;

		public JwcHeader Header => m_Header;
		public List<JwcData> DataList => m_DataList;

		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}

		public delegate void CompletedCallback(JwcReader sender);
	}
}
