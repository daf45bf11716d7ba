/*
 * Wraps a native CJwcHeader and exposes its layer, scale, temporary-point and text settings as
 * array wrappers set up by InitArrays. One constructor wraps a header passed in. The other
 * allocates and constructs a header here and sets m_bOwner. CopyHeader copies the native contents
 * of another header into this one. Dispose goes through the virtual Dispose(true) and then
 * suppresses finalization.
 */
using System;

namespace JwFile
{
	public unsafe partial class JwcHeader : System.IDisposable
	{
		CJwcHeader* m_pHeader;
		CStringArray m_aStrLayName;
		CStringArray m_aStrGLayName;
		ByteArray m_anLay;
		ByteArray m_anGLay;
		ByteArray m_anSearchLay;
		ByteArray m_anSearchGLay;
		ByteArray m_anWriteLay;
		FloatArray m_afScale;
		FloatArray m_afVirTenX;
		FloatArray m_afVirTenY;
		ByteArray m_abLayer;
		UShortArray m_aMojiColor;
		ShortArray m_aMojiWidth;
		ShortArray m_aMojiHeight;
		ShortArray m_aMojiPitch;

		internal JwcHeader(CJwcHeader* pHeader)
		{
			m_pHeader = pHeader;
			InitArrays();
		}

		internal JwcHeader()
		{
			// If the allocation returns null, m_pHeader stays null. If construction throws, the
			// raw memory is released before the exception is rethrown, so it does not leak.
			CJwcHeader* memory = (CJwcHeader*)Module1.@new((ulong)sizeof(CJwcHeader));
			try
			{
				m_pHeader = memory != null ? Module1.ConstructJwcHeader(memory) : null;
			}
			catch
			{
				Module1.delete(memory);
				throw;
			}
			// Only this constructor sets m_bOwner, which marks the header as allocated by this
			// object.
			m_bOwner = true;
			InitArrays();
		}

		public void CopyHeader(JwcHeader org)
		{
			// Both headers must still hold native data. The copy is made at the native level, from
			// org into this header.
			Module1.CopyJwcHeader(m_pHeader, org.m_pHeader);
			GC.KeepAlive(this);
		}

		public CStringArray StrLayName => m_aStrLayName;
		public CStringArray StrGLayName => m_aStrGLayName;

		public ByteArray Layer => m_anLay;
		public ByteArray GlobalLayer => m_anGLay;
		public ByteArray SearchLay => m_anSearchLay;
		public ByteArray SearchGLay => m_anSearchGLay;
		public ByteArray WriteLay => m_anWriteLay;
		public FloatArray Scales => m_afScale;
		public FloatArray KariTenX => m_afVirTenX;
		public FloatArray KariTenY => m_afVirTenY;
		public ByteArray KariTenLay => m_abLayer;
		public UShortArray MojiPen => m_aMojiColor;
		public ShortArray MojiWidth => m_aMojiWidth;
		public ShortArray MojiHeight => m_aMojiHeight;
		public ShortArray MojiPitch => m_aMojiPitch;

		internal CJwcHeader* GetNativeHeader()
		{
			return m_pHeader;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}
}
