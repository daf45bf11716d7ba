// PLACEHOLDER (to be replaced by the JWC work)
internal static unsafe partial class Module1
{
  internal static CJwcHeader* xj(CJwcHeader* p) => p;
  internal static void xk(CJwcHeader* dst, CJwcHeader* src) => *dst = *src;
  internal static CJwkHeader* aam(CJwkHeader* p) => p;
  internal static void aan(CJwkHeader* p) { }
}
