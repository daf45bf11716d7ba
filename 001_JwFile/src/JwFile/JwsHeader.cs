using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace JwFile
{
	public unsafe class JwsHeader : System.IDisposable
	{
		CJwsHeader* m_pHeader;
		DoubleArray m_Scales;
		UIntArray m_Constants;
		DoubleArray m_DoubleConstants;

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
			m_pHeader = Module1.ConstructJwsHeader((CJwsHeader*)Module1.@new(264ul));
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
			m_Constants = new UIntArray(m_pHeader->m_anDummy, 6);
			m_DoubleConstants = new DoubleArray(m_pHeader->m_adDummy, 6);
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

		/// <summary>
		/// The data version, also the version a writer writes (351, 420, 600 or 700).
		/// </summary>
		public uint Version { get => m_pHeader->m_nVersion; set => m_pHeader->m_nVersion = value; }

		/// <summary>
		/// The reference point: the point that is put at the cursor when the figure is placed.
		/// </summary>
		public double Genten_x { get => m_pHeader->m_DPGenten_x; set => m_pHeader->m_DPGenten_x = value; }
		public double Genten_y { get => m_pHeader->m_DPGenten_y; set => m_pHeader->m_DPGenten_y = value; }

		/// <summary>
		/// The rectangle round the items and the reference point.
		/// </summary>
		public double Min_x { get => m_pHeader->m_dMinX; set => m_pHeader->m_dMinX = value; }
		public double Min_y { get => m_pHeader->m_dMinY; set => m_pHeader->m_dMinY = value; }
		public double Max_x { get => m_pHeader->m_dMaxX; set => m_pHeader->m_dMaxX = value; }
		public double Max_y { get => m_pHeader->m_dMaxY; set => m_pHeader->m_dMaxY = value; }

		/// <summary>
		/// The six dwords and six doubles after the scales (meaning unknown; 1..6 and 1.0..6.0).
		/// </summary>
		public UIntArray Constants => m_Constants;
		public DoubleArray DoubleConstants => m_DoubleConstants;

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
