/*
 * Holds a native clip writer and its header. Dispose calls the virtual Dispose(true) and
 * suppresses finalization.
 */
using System;

namespace JwFile
{
	public unsafe partial class JwwClipWriter : System.IDisposable
	{
		CJwwClipWriter* m_pWriter;

		JwwClipHeader m_Header;

		public JwwClipHeader Header => m_Header;

		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}
}
