/*
 * Wraps a native CJwwImage pointer stored as given. Dispose calls the virtual Dispose(true) and
 * suppresses finalization.
 */
using System;

namespace JwFile
{
	public unsafe partial class JwwImage : System.IDisposable
	{
		internal CJwwImage* m_pImage;

		internal JwwImage(CJwwImage* pImage)
		{
			m_pImage = pImage;
		}

		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}
}
