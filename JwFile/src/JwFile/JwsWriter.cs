/*
 * Holds a native JWS writer and its header. Dispose calls the virtual Dispose(true) and suppresses
 * finalization.
 */
using System;

namespace JwFile
{
	public unsafe partial class JwsWriter : System.IDisposable
	{
		CJwsWriter* m_pWriter;

		JwsHeader m_Header;

		public JwsHeader Header => m_Header;

		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}
}
