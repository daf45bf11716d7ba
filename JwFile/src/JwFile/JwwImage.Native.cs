using System;

namespace JwFile
{
	public unsafe partial class JwwImage
	{
		/// <summary>
		/// Set when this wrapper allocated the native image and must free it.
		/// </summary>
		bool m_bOwned;

		/// <summary>
		/// A new image to embed (version 700), owned by this wrapper: the stored name (bare file
		/// name, ".gz" appended when data is gzip-compressed) and the bytes.
		/// </summary>
		public JwwImage(string name, byte[] data) : this((CJwwImage*)Module1.@new((ulong)sizeof(CJwwImage)))
		{
			m_bOwned = true;
			Module1.SetString(&m_pImage->m_strName, name);
			Module1.SetImageData(m_pImage, data);
		}

		public string ImageName => Module1.GetString(&m_pImage->m_strName);

		/// <summary>
		/// A copy of the stored bytes.
		/// </summary>
		public byte[] Buffer => new ReadOnlySpan<byte>(m_pImage->m_pBuffer, (int)m_pImage->m_nSize).ToArray();

		protected virtual void Dispose(bool disposing)
		{
			if (m_bOwned && m_pImage != null)
			{
				Module1.DeleteImage(m_pImage);
				m_pImage = null;
			}
		}

		~JwwImage()
		{
			Dispose(false);
		}
	}
}
