using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace JwFile
{
	public unsafe partial class JwwData : System.IDisposable
	{
		internal bool disposed;

		internal CData* m_pData;

		/// <summary>
		/// Wraps an existing native shape record; disp records the initial disposed state.
		/// </summary>
		protected JwwData(CData* data, [MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]bool disp)
		{
			m_pData = data;
			disposed = disp;
		}

		/// <summary>
		/// Copies native shape contents from org into this record; both records must still be live.
		/// </summary>
		public void CopyFrom(JwwData org)
		{
			Module1.abi(m_pData, org.m_pData);
			GC.KeepAlive(this);
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]bool disposing)
		{
			aqu();
		}

		/// <summary>
		/// Suppresses finalization because Dispose(bool) already releases the native side.
		/// </summary>
		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}
}
