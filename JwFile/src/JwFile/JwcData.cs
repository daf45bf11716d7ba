/*
 * Base for items backed by a native XData record. Its constructor stores the pointer and a
 * disposed flag as given. Dispose runs DeleteNativeData through the virtual Dispose(bool), then
 * suppresses finalization.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace JwFile
{
	public unsafe partial class JwcData : System.IDisposable
	{
		internal bool disposed;

		internal XData* m_pData;

		protected JwcData(XData* data, [MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]bool disp)
		{
			m_pData = data;
			// The flag is taken from the caller rather than fixed here.
			disposed = disp;
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]bool disposing)
		{
			DeleteNativeData();
		}

		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}
}
