using System;
using System.IO;
using System.Runtime.InteropServices;

namespace JwFile
{
	public unsafe partial class JwcReader
	{
		public JwcReader()
		{
		}

		/// <summary>
		/// Reads a .jwc drawing: header and records (temporary points last, as JwcTen). progress gets
		/// the percentage read and stops the read (OperationCanceledException) by returning false;
		/// completed is called once everything is read. A file that is not a .jwc or whose counts
		/// overrun it gives an InvalidDataException.
		/// </summary>
		public void Read(string path, CompletedCallback completed = null, ProgressHandler progress = null)
		{
			Dispose(true);
			byte[] data = File.ReadAllBytes(path);
			CJwcReader* r = (CJwcReader*)Module1.@new((ulong)sizeof(CJwcReader));
			m_pReader = r;
			try
			{
				Module1.ReadJwc(data, r, progress);
			}
			catch
			{
				Dispose(true);
				throw;
			}
			m_Header = new JwcHeader(r->m_pHeader);
			m_DataList = Module1.WrapXList(&r->m_Base.m_DataList);
			completed?.Invoke(this);
		}

		/// <summary>
		/// Frees the native reader with everything it read; the wrappers handed out become invalid.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			CJwcReader* r = m_pReader;
			if (r == null)
				return;
			m_pReader = null;
			Module1.DeleteJwcHeader(r->m_pHeader);
			Module1.FreeXList(&r->m_Base.m_DataList);
			NativeMemory.Free(r);
		}

		~JwcReader()
		{
			Dispose(false);
		}
	}
}
