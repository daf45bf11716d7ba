/*
 * Item list that reads the base's CData pointer as a CDataList. EnumerateShapeCallback receives
 * each item and returns a one-byte bool.
 */
using System.Runtime.InteropServices;

namespace JwFile
{
	public unsafe partial class JwwDataList : JwwData
	{
		internal CDataList* m_pDataList => (CDataList*)m_pData;

		[return:MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public delegate bool EnumerateShapeCallback(JwwData sender);
	}
}
