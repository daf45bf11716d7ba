using System;
using System.Globalization;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace JwFile
{
	public unsafe partial class JwwData : System.IDisposable
	{
		internal bool disposed;

		internal CData* m_pData;

		/// <summary>
		/// Wraps an existing native shape record; disp records the initial disposed state.
		/// </summary>
		protected JwwData(CData* data, [MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]bool disp)
		{
			m_pData = data;
			disposed = disp;
		}

		/// <summary>
		/// Copies native shape contents from org into this record; both records must still be live.
		/// </summary>
		public void CopyFrom(JwwData org)
		{
			Module1.CopyDataBase(m_pData, org.m_pData);
			GC.KeepAlive(this);
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]bool disposing)
		{
			DeleteNativeData();
		}

		/// <summary>
		/// Suppresses finalization because Dispose(bool) already releases the native side.
		/// </summary>
		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// The item's attributes as text: layer group and layer (hex), pen style/colour/width,
		/// curve group and flag bits.
		/// </summary>
		public string AttribStr()
		{
			return string.Format("layer {0:X}-{1:X} pen {2}/{3}/{4} group {5} flag 0x{6:X4}", GLayer, Layer, PenStyle, PenColor, PenWidth, Group, Flag);
		}

		/// <summary>
		/// The item's geometry as text (coordinates in paper mm, angles in degrees); with attrib the
		/// attributes come first.
		/// </summary>
		public string DataStr(bool attrib = false)
		{
			return attrib ? AttribStr() + " " + GeometryStr() : GeometryStr();
		}

		public override string ToString()
		{
			return DataStr(true);
		}

		/// <summary>
		/// The geometry part of DataStr, given by each item class.
		/// </summary>
		internal virtual string GeometryStr()
		{
			return "";
		}

		internal static string F(double v)
		{
			return v.ToString("0.######", CultureInfo.InvariantCulture);
		}

		internal static string Pt(double x, double y)
		{
			return "(" + F(x) + ", " + F(y) + ")";
		}

		internal static string Deg(double rad)
		{
			return F(rad * 180.0 / Math.PI) + "°";
		}
	}
}
