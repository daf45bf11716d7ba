using System;

namespace JwFile
{
	public unsafe partial class JwcHeader
	{
		/// <summary>
		/// Set by the allocating constructor; a wrapped header belongs to its reader.
		/// </summary>
		bool m_bOwner;

		void InitArrays()
		{
			CJwcHeader* h = m_pHeader;
			m_aStrLayName = new CStringArray((ATL.NativeHandle*)h->m_strLayName, 256);
			m_aStrGLayName = new CStringArray((ATL.NativeHandle*)h->m_strGLayName, 16);
			m_anLay = new ByteArray(h->m_anLay, 256);
			m_anGLay = new ByteArray(h->m_anGLay, 16);
			m_anSearchLay = new ByteArray(h->m_anSearchLay, 256);
			m_anSearchGLay = new ByteArray(h->m_anSearchGLay, 16);
			m_anWriteLay = new ByteArray(h->m_anWriteLay, 16);
			m_afScale = new FloatArray(h->m_afScale, 16);
			m_afVirTenX = new FloatArray(h->m_afVirTenX, 101);
			m_afVirTenY = new FloatArray(h->m_afVirTenY, 101);
			m_abLayer = new ByteArray(h->m_abLayer, 101);
			m_aMojiColor = new UShortArray(h->m_aMojiColor, 11);
			m_aMojiWidth = new ShortArray(h->m_aMojiWidth, 11);
			m_aMojiHeight = new ShortArray(h->m_aMojiHeight, 11);
			m_aMojiPitch = new ShortArray(h->m_aMojiPitch, 11);
		}

		/// <summary>
		/// The two name fields of the file's first text block, one line each.
		/// </summary>
		public string Memo => Module1.GetString(&m_pHeader->m_strMemo);
		/// <summary>
		/// Paper: 0 = A0 ... 4 = A4.
		/// </summary>
		public int Zumen => m_pHeader->m_nZumen;
		/// <summary>
		/// The write selection as the file holds it: write group × 16 + its write layer.
		/// </summary>
		public int WriteGLay => m_pHeader->m_nWriteGLay;

		/// <summary>
		/// Frees the header only when this object allocated it.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!m_bOwner)
				return;
			m_bOwner = false;
			Module1.DeleteJwcHeader(m_pHeader);
			m_pHeader = null;
		}

		~JwcHeader()
		{
			Dispose(false);
		}
	}

	public unsafe partial class JwcData
	{
		/// <summary>
		/// Frees the native record when this wrapper owns it, then marks it disposed.
		/// </summary>
		void DeleteNativeData()
		{
			if (!disposed)
			{
				Module1.DeleteXData(m_pData);
				disposed = true;
			}
		}

		~JwcData()
		{
			Dispose(false);
		}

		/// <summary>
		/// The wrapper of the record's kind; disp true leaves the record to its owner.
		/// </summary>
		internal static JwcData Wrap(XData* p, bool disp)
		{
			switch (p->m_nKind)
			{
				case Module1.KIND_SEN: return new JwcSen(p, disp);
				case Module1.KIND_ENKO: return new JwcEnko(p, disp);
				case Module1.KIND_TEN: return new JwcTen(p, disp);
				default: return new JwcMoji(p, disp);
			}
		}
	}

	public unsafe partial class JwcMoji
	{
		internal JwcMoji(XData* p, bool disp) : base(p, disp) { }

		public string Text => Module1.GetString(&m_pData->m_string);
	}

	/// <summary>
	/// A line.
	/// </summary>
	public unsafe class JwcSen : JwcData
	{
		internal JwcSen(XData* p, bool disp) : base(p, disp) { }
	}

	/// <summary>
	/// A circle, arc, ellipse or elliptic arc.
	/// </summary>
	public unsafe class JwcEnko : JwcData
	{
		internal JwcEnko(XData* p, bool disp) : base(p, disp) { }
	}

	/// <summary>
	/// A point, or a temporary point of the drawing header.
	/// </summary>
	public unsafe class JwcTen : JwcData
	{
		internal JwcTen(XData* p, bool disp) : base(p, disp) { }
	}
}
