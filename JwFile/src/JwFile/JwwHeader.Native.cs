using System;

namespace JwFile
{
    public partial class JwwHeader
    {
        /// <summary>
        /// Set by the JwwHeader() constructor, which allocates the native header; a wrapped header
        /// belongs to its reader.
        /// </summary>
        private bool m_bOwner;

        /// <summary>
        /// Builds the array views over the native header. Index i of a view is entry i of its table:
        /// line types 2..9, random lines 11..15 and double-length types 16..19 start at 0; pens 0..9
        /// (0 = background), SXF pens 100..356 and SXF line types 30..62 likewise.
        /// </summary>
        unsafe void InitArrays()
        {
            CJwwHeader* p = m_pHeader;
            if (p == null)
                return;
            m_aStrGLayName = new CStringArray((ATL.NativeHandle*)p->m_aStrGLayName, 16);
            m_adScale = new DoubleArray(p->m_adScale, 16);
            m_anGLay = new UIntArray(p->m_anGLay, 16);
            m_anWriteLay = new UIntArray(p->m_anWriteLay, 16);
            m_anGLayProtect = new UIntArray(p->m_anGLayProtect, 16);
            for (int g = 0; g < 16; g++)
            {
                m_aStrLayName[g] = new CStringArray((ATL.NativeHandle*)p->m_aStrLayName + g * 16, 16);
                m_aanLay[g] = new UIntArray(p->m_aanLay + g * 16, 16);
                m_aanLayProtect[g] = new UIntArray(p->m_aanLayProtect + g * 16, 16);
            }
            m_dZoomJumpBairitsu = new DoubleArray(p->m_dZoomJumpBairitsu, 8);
            m_DPZoomJumpGenten_x = new DoubleArray(p->m_DPZoomJumpGenten_x, 8);
            m_DPZoomJumpGenten_y = new DoubleArray(p->m_DPZoomJumpGenten_y, 8);
            m_nZoomJumpGLay = new UIntArray(p->m_nZoomJumpGLay, 8);
            m_adFukusenSuuchi = new DoubleArray(p->m_adFukusenSuuchi, 10);
            m_anPenColor = new UIntArray(p->m_aPenColor, 10);
            m_anPenWidth = new UIntArray(p->m_anPenWidth, 10);
            m_anPrtPenColor = new UIntArray(p->m_aPrtPenColor, 10);
            m_anPrtPenWidth = new UIntArray(p->m_anPrtPenWidth, 10);
            m_adPrtTenHankei = new DoubleArray(p->m_adPrtTenHankei, 10);
            m_anLType = new UIntArray(p->m_alLType, 8);
            m_anTokushuSenUintDot = new UIntArray(p->m_anTokushuSenUintDot, 8);
            m_anTokushuSenPich = new UIntArray(p->m_anTokushuSenPich, 8);
            m_anPrtTokushuSenPich = new UIntArray(p->m_anPrtTokushuSenPich, 8);
            m_anLType_Rnd = new UIntArray(p->m_alLType_Rnd, 5);
            m_anRandSenWide_Rnd = new UIntArray(p->m_anRandSenWide, 5);
            m_anTokushuSenPich_Rnd = new UIntArray(p->m_anTokushuSenPich_Rnd, 5);
            m_anPrtRandSenWide_Rnd = new UIntArray(p->m_anPrtRandSenWide, 5);
            m_anPrtTokushuSenPich_Rnd = new UIntArray(p->m_anPrtTokushuSenPich_Rnd, 5);
            m_anLType_Double = new UIntArray(p->m_alLType_Double, 4);
            m_anTokushuSenUintDot_Double = new UIntArray(p->m_anTokushuSenUintDot_Double, 4);
            m_anTokushuSenPich_Double = new UIntArray(p->m_anTokushuSenPich_Double, 4);
            m_anPrtTokushuSenPich_Double = new UIntArray(p->m_anPrtTokushuSenPich_Double, 4);
            m_anPenColor_SXF = new UIntArray(p->m_aPenColor_SXF, 257);
            m_anPenWidth_SXF = new UIntArray(p->m_anPenWidth_SXF, 257);
            m_astrUDColorName_SXF = new CStringArray((ATL.NativeHandle*)p->m_astrUDColorName_SXF, 257);
            m_anPrtPenColor_SXF = new UIntArray(p->m_aPrtPenColor_SXF, 257);
            m_anPrtPenWidth_SXF = new UIntArray(p->m_anPrtPenWidth_SXF, 257);
            m_adPrtTenHankei_SXF = new DoubleArray(p->m_adPrtTenHankei_SXF, 257);
            m_anLType_SXF = new UIntArray(p->m_alLType_SXF, 33);
            m_anTokushuSenUintDot_SXF = new UIntArray(p->m_anTokushuSenUintDot_SXF, 33);
            m_anTokushuSenPich_SXF = new UIntArray(p->m_anTokushuSenPich_SXF, 33);
            m_anPrtTokushuSenPich_SXF = new UIntArray(p->m_anPrtTokushuSenPich_SXF, 33);
            m_astrUDLTypeName_SXF = new CStringArray((ATL.NativeHandle*)p->m_astrUDLTypeName_SXF, 33);
            m_anUDLTypeSegment_SXF = new UIntArray(p->m_anUDLTypeSegment_SXF, 33);
            for (int i = 0; i < 33; i++)
                m_aadUDLTypePitch_SXF[i] = new DoubleArray(p->m_aadUDLTypePitch_SXF + i * 10, 10);
            m_adMojiX = new DoubleArray(p->m_adMojiX, 10);
            m_adMojiY = new DoubleArray(p->m_adMojiY, 10);
            m_adMojiD = new DoubleArray(p->m_adMojiD, 10);
            m_anMojiCol = new UIntArray(p->m_anMojiCol, 10);
            m_adMojiKijunZureX = new DoubleArray(p->m_adMojiKijunZureX, 3);
            m_adMojiKijunZureY = new DoubleArray(p->m_adMojiKijunZureY, 3);
        }

        /// <summary>
        /// Frees the native header (with its strings) only when this object allocated it.
        /// </summary>
        unsafe protected virtual void Dispose(bool disposing)
        {
            if (m_bOwner)
                Module1.DeleteJwwHeader(m_pHeader);
            m_bOwner = false;
            m_pHeader = null;
        }

        ~JwwHeader()
        {
            Dispose(false);
        }

        /// <summary>The data version (230..700) the header was read with or is written with.</summary>
        unsafe public uint Version { get { return m_pHeader->m_nVersion; } set { m_pHeader->m_nVersion = value; } }

        /// <summary>The file memo; lines separated by CR LF.</summary>
        unsafe public string Memo
        {
            get { return Module1.GetString(&m_pHeader->m_strMemo); }
            set { Module1.SetString(&m_pHeader->m_strMemo, value); }
        }

        /// <summary>Accumulated drawing time as the file stores it.</summary>
        unsafe public int DrawTime { get { return (int)m_pHeader->m_lnDrawTime; } }

        /// <summary>Paper code: 0..4 = A0..A4, 8..11 = 2A..5A, 12..14 = 10 m, 50 m, 100 m.</summary>
        unsafe public int Zumen { get { return (int)m_pHeader->m_nZumen; } set { m_pHeader->m_nZumen = (uint)value; } }

        /// <summary>Current (write) layer group 0..15.</summary>
        unsafe public int WriteGLay { get { return (int)m_pHeader->m_nWriteGLay; } set { m_pHeader->m_nWriteGLay = (uint)value; } }
    }
}
