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
		/// False for a header owned elsewhere (a reader's), which Dispose leaves alone.
		/// </summary>
		bool m_bOwner;

		/// <summary>
		/// A header of its own with the values of a new figure: version 600, scales 1, the constants
		/// 1..6 and 1.0..6.0 every file holds.
		/// </summary>
		internal JwsHeader()
		{
			m_pHeader = Module1.ConstructJwsHeader((CJwsHeader*)Module1.@new((ulong)sizeof(CJwsHeader)));
			m_bOwner = true;
			InitArrays();
		}

		/// <summary>
		/// Wraps a native header owned elsewhere; this object never frees it.
		/// </summary>
		internal JwsHeader(CJwsHeader* pHeader)
		{
			m_pHeader = pHeader;
			InitArrays();
		}

		void InitArrays()
		{
			m_Scales = new DoubleArray(m_pHeader->m_adScale, 16);
		}

		~JwsHeader()
		{
			Dispose(false);
		}

		/// <summary>
		/// Runs the native teardown, then frees 264 bytes. Clearing the pointer makes a second call
		/// do nothing.
		/// </summary>
		void DeleteNativeHeader()
		{
			CJwsHeader* header = m_pHeader;
			if (header != null)
			{
				Module1.DestructJwsHeader(header);
				Module1.delete(header, (ulong)sizeof(CJwsHeader));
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

		/// <summary>
		/// The data version, also the version a writer writes (351, 420, 600 or 700).
		/// </summary>
		public uint Version { get => m_pHeader->m_nVersion; set => m_pHeader->m_nVersion = value; }

		internal CJwsHeader* GetNativeHeader()
		{
			return m_pHeader;
		}

		/// <summary>
		/// Frees the native header on both the Dispose path and the finalizer path, when this object
		/// owns it; a reader's header is left to the reader.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]bool disposing)
		{
			if (!m_bOwner)
				m_pHeader = null;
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
