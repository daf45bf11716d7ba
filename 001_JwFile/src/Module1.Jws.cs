// PLACEHOLDER (to be replaced by the JWS / clipboard work)
internal static unsafe partial class Module1
{
  internal static void abd(CJwsHeader* p) { }
  internal static void aga(CJwwClipHeader* p) { }
}
