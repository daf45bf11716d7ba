// PLACEHOLDER (to be replaced by the JWW header work)
namespace JwFile
{
    public partial class JwwHeader
    {
        void InitArrays() { }
        protected virtual void Dispose(bool disposing) { }
    }
}
