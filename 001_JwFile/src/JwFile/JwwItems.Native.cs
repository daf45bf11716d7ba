// PLACEHOLDER (to be replaced by the JWW items/writer work)
namespace JwFile
{
	public unsafe partial class JwwDataList { internal JwwDataList(CDataList* p, bool disp) : base((CData*)p, disp) { } }
	public unsafe partial class JwwImage { protected virtual void Dispose(bool disposing) { } }
	public partial class JwwWriter { protected virtual void Dispose(bool disposing) { } }
}
