// PLACEHOLDER (to be replaced by the JWW header work)
internal static unsafe partial class Module1
{
  internal static CJwwHeader* ConstructJwwHeader(CJwwHeader* p) => p;
  internal static void CopyJwwHeader(CJwwHeader* dst, CJwwHeader* src) => *dst = *src;
  internal static void DeleteJwwHeader(CJwwHeader* p) => delete(p, 18360ul);
  internal static void SerializeJwwHeader(JwArchive ar, CJwwHeader* p) { }
}
