// PLACEHOLDER (to be replaced by the JWS / clipboard work)
namespace JwFile
{
	public unsafe partial class JwsReader { protected virtual void Dispose(bool disposing) { } }
	public unsafe partial class JwsWriter { protected virtual void Dispose(bool disposing) { } }
	public unsafe partial class JwwClipReader { protected virtual void Dispose(bool disposing) { } }
	public unsafe partial class JwwClipWriter { protected virtual void Dispose(bool disposing) { } }
}
