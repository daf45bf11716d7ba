using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace JwFile
{
	public unsafe class JwwClipHeader : System.IDisposable
	{
		CJwwClipHeader* m_pHeader;

		DoubleArray m_Scales;

		/// <summary>
		/// False for a header owned elsewhere (a reader's), which Dispose leaves alone.
		/// </summary>
		bool m_bOwner;

		/// <summary>
		/// A header of its own: reference point (0, 0), scales 1.
		/// </summary>
		internal JwwClipHeader()
		{
			m_pHeader = Module1.ConstructJwwClipHeader((CJwwClipHeader*)Module1.@new((ulong)sizeof(CJwwClipHeader)));
			m_bOwner = true;
			m_Scales = new DoubleArray(m_pHeader->m_adScale, 16);
		}

		/// <summary>
		/// Wraps a native header owned elsewhere; this object never frees it.
		/// </summary>
		internal JwwClipHeader(CJwwClipHeader* pHeader)
		{
			m_pHeader = pHeader;
			m_Scales = new DoubleArray(m_pHeader->m_adScale, 16);
		}

		~JwwClipHeader()
		{
			Dispose(false);
		}

		/// <summary>
		/// Runs the native teardown, then frees 144 bytes. Clearing the pointer makes a second call
		/// do nothing.
		/// </summary>
		void DeleteNativeHeader()
		{
			CJwwClipHeader* header = m_pHeader;
			if (header != null)
			{
				Module1.DestructJwwClipHeader(header);
				Module1.delete(header, (ulong)sizeof(CJwwClipHeader));
				m_pHeader = null;
			}
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Backed by a static value, so it is shared by all clip headers. Casting through int keeps
		/// every bit.
		/// </summary>
		public uint Version {
			get => (uint)Module1.s_nClipVersion;
			set => Module1.s_nClipVersion = (int)value;
		}

		/// <summary>
		/// A static flag, so setting it on one header changes it for every header and reader.
		/// </summary>
		public bool MBCS {
			[return:MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]get => Module1.s_bMBCS;
			[param:MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]set => Module1.s_bMBCS = value;
		}

		/// <summary>
		/// Reads and writes the reference point in the native header, so the header must
		/// not have been deleted.
		/// </summary>
		public double Origin_x {
			get => m_pHeader->m_DPGenten_x;
			set => m_pHeader->m_DPGenten_x = value;
		}

		public double Origin_y {
			get => m_pHeader->m_DPGenten_y;
			set => m_pHeader->m_DPGenten_y = value;
		}

		public DoubleArray Scales => m_Scales;

		internal CJwwClipHeader* GetNativeHeader()
		{
			return m_pHeader;
		}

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
