// PLACEHOLDER (to be replaced by the JWW writer work)
namespace JwFile
{
	public partial class JwwWriter { protected virtual void Dispose(bool disposing) { } }
}
