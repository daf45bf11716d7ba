using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace JwFile
{
	public unsafe class JwsHeader : System.IDisposable
	{
		CJwsHeader* m_pHeader;
		DoubleArray m_Scales;

		/// <summary>
		/// Runs the native teardown, then frees 264 bytes. Clearing the pointer makes a second call
		/// do nothing.
		/// </summary>
		void DeleteNativeHeader()
		{
			CJwsHeader* header = m_pHeader;
			if (header != null)
			{
				Module1.abd(header);
				Module1.delete((void*)header, 264ul);
				m_pHeader = null;
			}
			GC.KeepAlive(this);
		}

		/// <summary>
		/// A static flag, so setting it on one header changes it for every header and reader.
		/// </summary>
		public bool MBCS {
			[return:MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]get => Module1.s_bMBCS;
			[param:MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]set => Module1.s_bMBCS = value;
		}

		/// <summary>
		/// Returns the stored view; it is not rebuilt on each access.
		/// </summary>
		public DoubleArray Scales => m_Scales;

		internal CJwsHeader* GetNativeHeader()
		{
			return m_pHeader;
		}

		/// <summary>
		/// Frees the native header on both the Dispose path and the finalizer path.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]bool disposing)
		{
			DeleteNativeHeader();
		}

		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}
}
