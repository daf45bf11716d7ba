/*
 * Wraps a native CJwkHeader, either one allocated and constructed here or one passed in. In both
 * cases initArrays builds 16-entry views over its scale and layer data arrays. Dispose and the
 * finalizer both end in DeleteNativeHeader. That method destructs and frees the header m_pHeader
 * points to, then clears the pointer.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace JwFile
{
	public unsafe class JwkHeader : System.IDisposable
	{
		CJwkHeader* m_pHeader;

		DoubleArray m_Scales;
		UIntArray m_aLayerData;

		void initArrays()
		{
			// Both views point inside the native header, so they are only valid until
			// DeleteNativeHeader frees it.
			m_Scales = new DoubleArray(m_pHeader->m_adScale, 16);
			m_aLayerData = new UIntArray(m_pHeader->m_anLayerData, 16);
		}

		internal JwkHeader()
		{
			CJwkHeader* memory = (CJwkHeader*)Module1.@new((ulong)sizeof(CJwkHeader));
			try
			{
				m_pHeader = memory != null ? Module1.ConstructJwkHeader(memory) : null;
			}
			catch
			{
				// If construction throws, the memory is freed with its size and the exception
				// rethrown.
				Module1.delete(memory, (ulong)sizeof(CJwkHeader));
				throw;
			}
			initArrays();
		}

		internal JwkHeader(CJwkHeader* pHeader)
		{
			m_pHeader = pHeader;
			initArrays();
		}

		void DeleteNativeHeader()
		{
			CJwkHeader* header = m_pHeader;
			if (header != null)
			{
				Module1.DestructJwkHeader(header);
				Module1.delete(header, (ulong)sizeof(CJwkHeader));
				// Clearing the pointer makes any later call, such as a second Dispose, skip the
				// destruct and free.
				m_pHeader = null;
			}
			GC.KeepAlive(this);
		}

		public UIntArray LayerData => m_aLayerData;
		/// <summary>
		/// Scale denominator per layer group.
		/// </summary>
		public DoubleArray Scales => m_Scales;

		internal CJwkHeader* GetNativeHeader()
		{
			return m_pHeader;
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]bool disposing)
		{
			DeleteNativeHeader();
		}

		~JwkHeader()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}
}
