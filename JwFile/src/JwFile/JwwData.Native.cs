using System;

namespace JwFile
{
	public unsafe partial class JwwData
	{
		/// <summary>
		/// Frees the native record when this wrapper owns it, then marks it disposed.
		/// </summary>
		void DeleteNativeData()
		{
			if (!disposed)
			{
				Module1.DeleteData(m_pData);
				disposed = true;
			}
		}

		~JwwData()
		{
			Dispose(false);
		}

		/// <summary>
		/// The wrapper of the record's own class; disp true leaves the record to its owner.
		/// </summary>
		internal static JwwData Wrap(CData* p, bool disp)
		{
			switch ((int)p->m_nKind)
			{
				case Module1.KIND_SEN: return new JwwSen((CDataSen*)p, disp);
				case Module1.KIND_ENKO: return new JwwEnko((CDataEnko*)p, disp);
				case Module1.KIND_TEN: return new JwwTen((CDataTen*)p, disp);
				case Module1.KIND_MOJI: return new JwwMoji((CDataMoji*)p, disp);
				case Module1.KIND_SOLID: return new JwwSolid((CDataSolid*)p, disp);
				case Module1.KIND_BLOCK: return new JwwBlock((CDataBlock*)p, disp);
				case Module1.KIND_SUNPOU: return new JwwSunpou((CDataSunpou*)p, disp);
				default: return new JwwDataList((CDataList*)p, disp);
			}
		}

		public int Group { get => m_pData->m_lGroup; set => m_pData->m_lGroup = value; }
		public int PenStyle { get => m_pData->m_nPenStyle; set => m_pData->m_nPenStyle = (byte)value; }
		public int PenColor { get => m_pData->m_nPenColor; set => m_pData->m_nPenColor = (ushort)value; }
		public int PenWidth { get => m_pData->m_nPenWidth; set => m_pData->m_nPenWidth = (ushort)value; }
		public int Layer { get => m_pData->m_nLayer; set => m_pData->m_nLayer = (ushort)value; }
		public int GLayer { get => m_pData->m_nGLayer; set => m_pData->m_nGLayer = (ushort)value; }
		public int Flag { get => m_pData->m_sFlg; set => m_pData->m_sFlg = (ushort)value; }
	}
}
