using System;
using System.IO;
using System.Runtime.InteropServices;

namespace JwFile
{
	public unsafe partial class JwkReader
	{
		public JwkReader()
		{
		}

		/// <summary>
		/// Reads a .jwk figure: header (scales, layers in use) and records. progress and completed as
		/// in JwcReader.Read; a file that is not a .jwk or whose counts overrun it gives an
		/// InvalidDataException.
		/// </summary>
		public void Read(string path, CompletedCallback completed = null, ProgressHandler progress = null)
		{
			Dispose(true);
			byte[] data = File.ReadAllBytes(path);
			CJwkReader* r = (CJwkReader*)Module1.@new((ulong)sizeof(CJwkReader));
			m_pReader = r;
			r->m_pHeader = Module1.ConstructJwkHeader((CJwkHeader*)Module1.@new((ulong)sizeof(CJwkHeader)));
			// The header wrapper deletes the native header (JwkHeader(CJwkHeader*)).
			m_Header = new JwkHeader(r->m_pHeader);
			try
			{
				Module1.ReadJwk(data, r, progress);
			}
			catch
			{
				Dispose(true);
				throw;
			}
			m_DataList = Module1.WrapXList(&r->m_Base.m_DataList);
			completed?.Invoke(this);
		}

		/// <summary>
		/// Frees the native reader with its records and disposes the header; the wrappers handed out
		/// become invalid.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			CJwkReader* r = m_pReader;
			if (r == null)
				return;
			m_pReader = null;
			m_Header.Dispose();
			Module1.FreeXList(&r->m_Base.m_DataList);
			NativeMemory.Free(r);
		}

		~JwkReader()
		{
			Dispose(false);
		}
	}
}
