/*
 * Managed view of a drawing's settings block held in native memory. The pointer constructor wraps
 * an existing native header. The parameterless one allocates and constructs a new header and sets
 * the owner flag. Both finish with InitArrays. Most properties hand out array objects held in
 * fields, and several have setters that replace the object held here. MBCS is not per header: it
 * reads and writes one static flag in Module1.
 */
using System;
using System.Runtime.InteropServices;

namespace JwFile
{
    public partial class JwwHeader : IDisposable
    {
        /// <summary>
        /// The native header that CopyHeader and GetNativeHeader use; it is null when allocation in
        /// the parameterless constructor returned null.
        /// </summary>
        unsafe private CJwwHeader* m_pHeader;

        private CStringArray      m_aStrGLayName;
        private CStringArray m_astrUDColorName_SXF;
        private CStringArray m_astrUDLTypeName_SXF;
        private DoubleArray       m_adScale;
        private UIntArray            m_anGLay;
        private UIntArray        m_anWriteLay;
        private UIntArray    m_anGLayProtect;
        private DoubleArray m_dZoomJumpBairitsu;
        private DoubleArray    m_DPZoomJumpGenten_x;
        private DoubleArray  m_DPZoomJumpGenten_y;
        private UIntArray     m_nZoomJumpGLay;
        private DoubleArray      m_adFukusenSuuchi;
        private UIntArray        m_anPenColor;
        private UIntArray        m_anPenWidth;
        private UIntArray    m_anPrtPenColor;
        private UIntArray    m_anPrtPenWidth;
        private DoubleArray       m_adPrtTenHankei;
        private UIntArray           m_anLType;
        private UIntArray m_anTokushuSenUintDot;
        private UIntArray    m_anTokushuSenPich;
        private UIntArray m_anPrtTokushuSenPich;
        private UIntArray        m_anLType_Rnd;
        private UIntArray m_anRandSenWide_Rnd;
        private UIntArray m_anTokushuSenPich_Rnd;
        private UIntArray m_anPrtRandSenWide_Rnd;
        private UIntArray m_anPrtTokushuSenPich_Rnd;
        private UIntArray         m_anLType_Double;
        private UIntArray m_anTokushuSenUintDot_Double;
        private UIntArray m_anTokushuSenPich_Double;
        private UIntArray m_anPrtTokushuSenPich_Double;
        private UIntArray    m_anPenColor_SXF;
        private UIntArray    m_anPenWidth_SXF;
        private UIntArray m_anPrtPenColor_SXF;
        private UIntArray m_anPrtPenWidth_SXF;
        private DoubleArray   m_adPrtTenHankei_SXF;
        private UIntArray       m_anLType_SXF;
        private UIntArray m_anTokushuSenUintDot_SXF;
        private UIntArray m_anTokushuSenPich_SXF;
        private UIntArray m_anPrtTokushuSenPich_SXF;
        private UIntArray m_anUDLTypeSegment_SXF;
        private DoubleArray           m_adMojiX;
        private DoubleArray           m_adMojiY;
        private DoubleArray           m_adMojiD;
        private UIntArray        m_anMojiCol;
        private DoubleArray   m_adMojiKijunZureX;
        private DoubleArray   m_adMojiKijunZureY;

        /// <summary>
        /// Native two-dimensional arrays get one wrapper per row: 16 rows for the group-and-layer
        /// tables and 33 for the SXF pitch table.
        /// </summary>
        private CStringArray[] m_aStrLayName = new CStringArray[16];
        private UIntArray[]         m_aanLay = new UIntArray[16];
        private UIntArray[]   m_aanLayProtect = new UIntArray[16];
        private DoubleArray[] m_aadUDLTypePitch_SXF = new DoubleArray[33];

        /// <summary>
        /// Keeps the given pointer without copying, so writes through this wrapper land in that
        /// native header.
        /// </summary>
        unsafe internal JwwHeader(CJwwHeader* pHeader)
        {
            m_pHeader = pHeader;
            InitArrays();
        }

        unsafe internal JwwHeader()
        {
            m_aStrLayName = new CStringArray[16]; 
            m_aanLay = new UIntArray[16]; 
            m_aanLayProtect = new UIntArray[16];
            m_aadUDLTypePitch_SXF = new DoubleArray[33]; 
            // Allocates raw memory of the native struct's size, then runs the native constructor
            // in place; a null allocation skips construction and leaves the pointer null.
            CJwwHeader* pNew = (CJwwHeader*)Module1.@new((ulong)sizeof(CJwwHeader));
            m_pHeader = pNew != null ? Module1.ConstructJwwHeader(pNew) : null;
            // Only this constructor sets m_bOwner; the pointer constructor does not touch it.
            m_bOwner = true;
            InitArrays();
        }
        /// <summary>
        /// Copies org's native header into this one through Module1, so both headers must exist;
        /// KeepAlive holds this wrapper reachable until the copy returns.
        /// </summary>
        unsafe public void CopyHeader(JwwHeader org)
        {
            Module1.CopyJwwHeader(m_pHeader, org.m_pHeader);
            GC.KeepAlive(this);
        }
        /// <summary>
        /// A static flag in Module1, shared by all JwwHeader instances; it is marshalled as a
        /// one-byte bool.
        /// </summary>
        public bool MBCS
        {
            [return: MarshalAs(UnmanagedType.U1)] get { return Module1.s_bMBCS; }
            [param: MarshalAs(UnmanagedType.U1)] set { Module1.s_bMBCS = value; }
        }
        /// <summary>
        /// Setters swap the object this header hands out; the other array properties are read-only.
        /// </summary>
        public CStringArray[] StrLayName { get { return m_aStrLayName; } set { m_aStrLayName = value; } }
        public CStringArray StrGLayName { get { return m_aStrGLayName; } set { m_aStrGLayName = value; } }
        public UIntArray GLay { get { return m_anGLay; } set { m_anGLay = value; } }
        public UIntArray WriteLay { get { return m_anWriteLay; } set { m_anWriteLay = value; } }
        public DoubleArray Scales { get { return m_adScale; } set { m_adScale = value; } }
        public UIntArray GLayProtect { get { return m_anGLayProtect; } set { m_anGLayProtect = value; } }
        /// <summary>
        /// Indexed first by group (0-15); in native memory, layer 5 of group 2 is 2 × 16 + 5 = 37.
        /// </summary>
        public UIntArray[] Layer { get { return m_aanLay; } set { m_aanLay = value; } }
        public UIntArray[] LayProtect { get { return m_aanLayProtect; } set { m_aanLayProtect = value; } }
        /// <summary>
        /// The zoom-jump arrays have eight entries each in the native header.
        /// </summary>
        public DoubleArray ZoomJumpBairitsuint { get { return m_dZoomJumpBairitsu; } }
        public DoubleArray DPZoomJumpGenten_x { get { return m_DPZoomJumpGenten_x; } }
        public DoubleArray DPZoomJumpGenten_y { get { return m_DPZoomJumpGenten_y; } }
        public UIntArray ZoomJumpGLay { get { return m_nZoomJumpGLay; } }
        public DoubleArray FukusenSuuchi { get { return m_adFukusenSuuchi; } }
        public UIntArray PenColor { get { return m_anPenColor; } set { m_anPenColor = value; } }
        public UIntArray PenWidth { get { return m_anPenWidth; } }
        public UIntArray PrtPenColor { get { return m_anPrtPenColor; } }
        public UIntArray PrtPenWidth { get { return m_anPrtPenWidth; } }
        public DoubleArray PrtTenHankei { get { return m_adPrtTenHankei; } }
        public UIntArray LType { get { return m_anLType; } }
        public UIntArray TokushuSenUintDot { get { return m_anTokushuSenUintDot; } }
        public UIntArray TokushuSenPich { get { return m_anTokushuSenPich; } }
        public UIntArray PrtTokushuSenPich { get { return m_anPrtTokushuSenPich; } }
        public UIntArray LType_Rnd { get { return m_anLType_Rnd; } }
        public UIntArray RandSenWide_Rnd { get { return m_anRandSenWide_Rnd; } }
        public UIntArray TokushuSenPich_Rnd { get { return m_anTokushuSenPich_Rnd; } }
        public UIntArray PrtRandSenWide_Rnd { get { return m_anPrtRandSenWide_Rnd; } }
        public UIntArray PrtTokushuSenPich_Rnd { get { return m_anPrtTokushuSenPich_Rnd; } }
        public UIntArray LType_Double { get { return m_anLType_Double; } }
        public UIntArray TokushuSenUintDot_Double { get { return m_anTokushuSenUintDot_Double; } }
        public UIntArray TokushuSenPich_Double { get { return m_anTokushuSenPich_Double; } }
        public UIntArray PrtTokushuSenPich_Double { get { return m_anPrtTokushuSenPich_Double; } }
        /// <summary>
        /// In the native arrays, entry 0 is pen 100, so pen 150 sits at 150 − 100 = 50.
        /// </summary>
        public UIntArray PenColor_SXF { get { return m_anPenColor_SXF; } }
        public UIntArray PenWidth_SXF { get { return m_anPenWidth_SXF; } }
        public CStringArray UDColorName_SXF { get { return m_astrUDColorName_SXF; } }
        public UIntArray PrtPenColor_SXF { get { return m_anPrtPenColor_SXF; } }
        public UIntArray PrtPenWidth_SXF { get { return m_anPrtPenWidth_SXF; } }
        public DoubleArray PrtTenHankei_SXF { get { return m_adPrtTenHankei_SXF; } }
        public UIntArray LType_SXF { get { return m_anLType_SXF; } }
        public UIntArray TokushuSenUintDot_SXF { get { return m_anTokushuSenUintDot_SXF; } }
        public UIntArray TokushuSenPich_SXF { get { return m_anTokushuSenPich_SXF; } }
        public UIntArray PrtTokushuSenPich_SXF { get { return m_anPrtTokushuSenPich_SXF; } }
        public CStringArray UDLTypeName_SXF { get { return m_astrUDLTypeName_SXF; } }
        public UIntArray UDLTypeSegment_SXF { get { return m_anUDLTypeSegment_SXF; } }
        /// <summary>
        /// One pitch array per SXF line type; in native memory, type 3 segment 4 is 3 × 10 + 4 =
        /// 34.
        /// </summary>
        public DoubleArray[] UDLTypePitch_SXF { get { return m_aadUDLTypePitch_SXF; } }
        public DoubleArray MojiX { get { return m_adMojiX; } }
        public DoubleArray MojiY { get { return m_adMojiY; } }
        public DoubleArray MojiD { get { return m_adMojiD; } }
        public UIntArray MojiCol { get { return m_anMojiCol; } }
        public DoubleArray MojiKijunZureX { get { return m_adMojiKijunZureX; } }
        public DoubleArray MojiKijunZureY { get { return m_adMojiKijunZureY; } }

        /// <summary>
        /// Gives internal code the pointer this wrapper uses; it is valid only as long as that
        /// native header exists.
        /// </summary>
        unsafe internal CJwwHeader* GetNativeHeader()
        {
            return m_pHeader;
        }

        /// <summary>
        /// Dispose pattern: Dispose(true) releases resources, finalisation is then suppressed, and
        /// KeepAlive holds this object until both calls return.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
