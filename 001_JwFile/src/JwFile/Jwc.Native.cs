// PLACEHOLDER (to be replaced by the JWC work)
namespace JwFile
{
	public unsafe partial class JwcHeader { void InitArrays() { } protected virtual void Dispose(bool disposing) { } }
	public unsafe partial class JwcData { void anr() { } }
	public unsafe partial class JwcMoji { internal JwcMoji(XData* p, bool disp) : base(p, disp) { } }
	public unsafe partial class JwcReader { protected virtual void Dispose(bool disposing) { } }
	public unsafe partial class JwkReader { protected virtual void Dispose(bool disposing) { } }
}
