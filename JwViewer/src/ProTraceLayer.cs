/*
 * Declares JwType with values 0 through 4 and TraceLayer identifiers numbered 256 through 265,
 * with L_UNKNOWN placed apart at 300.
 */
namespace JwViewer
{
    public enum JwType
    {
        JWW = 0, JWS = 1, JWC = 2, JWK = 3, UNKNOWN = 4
    }

    public enum TraceLayer
    {
        L_POINT = 256,
        L_LINE = 257,
        L_CURVE = 258,
        L_DIMEN = 259,
        L_TEXT = 260,
        L_IMAGE = 261,
        L_SOLID = 262,
        L_BLOCK = 263,
        L_HATCH = 264,
        L_SELECT = 265,
        L_UNKNOWN = 300
    }

}
