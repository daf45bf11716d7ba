using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
/// <summary>
/// Size must equal the byte count JwwHeader allocates, 18360.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 18360)]
[UnsafeValueType]
[NativeCppClass]
internal unsafe struct CJwwHeader
{
  // The settings of a drawing in file order; values the file interleaves per entry are
  // kept as one array per value. String arrays are fixed buffers of ATL.NativeHandle (8 bytes each).
  internal uint m_nVersion;
  internal uint m_nZumen;
  internal uint m_nWriteGLay;
  internal ATL.NativeHandle m_strMemo;
  internal fixed uint m_anGLay[16];
  internal fixed uint m_anWriteLay[16];
  internal fixed double m_adScale[16];
  internal fixed uint m_anGLayProtect[16];
  /// <summary>[group * 16 + layer]</summary>
  internal fixed uint m_aanLay[16 * 16];
  internal fixed uint m_aanLayProtect[16 * 16];

  // Block B.
  internal fixed uint m_anDummyB[14];
  internal fixed uint m_lnSunpou[5];
  internal uint m_nDummyB;
  internal int m_nMaxDrawWid;
  internal double m_DPPrtGenten_x;
  internal double m_DPPrtGenten_y;
  internal double m_dPrtBairitsu;
  internal uint m_nPrtSet;
  internal int m_nMemoriMode;
  internal double m_dMemoriHyoujiMin;
  internal double m_dMemoriX;
  internal double m_dMemoriY;
  internal double m_DpMemoriKijunTen_x;
  internal double m_DpMemoriKijunTen_y;

  // Block C: ATL.NativeHandle [group * 16 + layer], then per group.
  internal fixed long m_aStrLayName[16 * 16];
  internal fixed long m_aStrGLayName[16];

  // Block D.
  internal double m_dKageLevel;
  internal double m_dKageIdo;
  internal uint m_nKage9_15JiFlg;
  internal double m_dKabeKageLevel;
  internal double m_dTenkuuZuLevel;
  internal double m_dTenkuuZuEnkoR;
  internal uint m_nMMTani3D;
  internal double m_dBairitsu;
  internal double m_DPGenten_x;
  internal double m_DPGenten_y;
  internal double m_dHanniBairitsu;
  internal double m_DPHanniGenten_x;
  internal double m_DPHanniGenten_y;
  internal fixed double m_dZoomJumpBairitsu[8];
  internal fixed double m_DPZoomJumpGenten_x[8];
  internal fixed double m_DPZoomJumpGenten_y[8];
  internal fixed uint m_nZoomJumpGLay[8];
  /// <summary>Five dummy doubles before the text background (version 300 and later), a dummy dword after the third.</summary>
  internal fixed double m_adDummyD[5];
  internal uint m_nDummyD;
  internal double m_dMojiBG;
  internal uint m_nMojiBG;
  internal fixed double m_adFukusenSuuchi[10];
  internal double m_dRyoygawaFukusenTomeDe;
  internal fixed uint m_aPenColor[10];
  internal fixed uint m_anPenWidth[10];
  internal fixed uint m_aPrtPenColor[10];
  internal fixed uint m_anPrtPenWidth[10];
  internal fixed double m_adPrtTenHankei[10];
  /// <summary>Line types 2..9 at [0..7].</summary>
  internal fixed uint m_alLType[8];
  internal fixed uint m_anTokushuSenUintDot[8];
  internal fixed uint m_anTokushuSenPich[8];
  internal fixed uint m_anPrtTokushuSenPich[8];
  /// <summary>Random lines 11..15 at [0..4].</summary>
  internal fixed uint m_alLType_Rnd[5];
  internal fixed uint m_anRandSenWide[5];
  internal fixed uint m_anTokushuSenPich_Rnd[5];
  internal fixed uint m_anPrtRandSenWide[5];
  internal fixed uint m_anPrtTokushuSenPich_Rnd[5];
  /// <summary>Double-length line types 16..19 at [0..3].</summary>
  internal fixed uint m_alLType_Double[4];
  internal fixed uint m_anTokushuSenUintDot_Double[4];
  internal fixed uint m_anTokushuSenPich_Double[4];
  internal fixed uint m_anPrtTokushuSenPich_Double[4];
  internal uint m_nDrawGamenTen;
  internal uint m_nDrawPrtTen;
  internal uint m_nBitMapFirstDraw;
  internal uint m_nGyakuDraw;
  internal uint m_nGyakuSearch;
  internal uint m_nColorPrint;
  internal uint m_nLayJunPrint;
  internal uint m_nColJunPrint;
  internal uint m_nPrtRenzoku;
  internal uint m_nPrtKyoutsuuGray;
  internal uint m_nPrtDispOnlyNonDraw;
  internal uint m_lnDrawTime;
  internal uint m_nEyeInit;
  /// <summary>Horizontal eye angles x100: perspective, bird's-eye, isometric.</summary>
  internal fixed int m_anEyeKaku[3];
  /// <summary>Eye height and distance (perspective, bird's-eye), isometric vertical angle.</summary>
  internal fixed double m_adEye[5];
  internal double m_dSenNagasa;
  internal double m_dBoxX;
  internal double m_dBoxY;
  internal double m_dEnHankei;
  internal uint m_nSolidNinniColor;
  internal uint m_SolidColor;

  // Block E (version 420 and later): pens 100..356 at [0..256], line types 30..62 at [0..32].
  internal fixed uint m_aPenColor_SXF[257];
  internal fixed uint m_anPenWidth_SXF[257];
  internal fixed long m_astrUDColorName_SXF[257];
  internal fixed uint m_aPrtPenColor_SXF[257];
  internal fixed uint m_anPrtPenWidth_SXF[257];
  internal fixed double m_adPrtTenHankei_SXF[257];
  internal fixed uint m_alLType_SXF[33];
  internal fixed uint m_anTokushuSenUintDot_SXF[33];
  internal fixed uint m_anTokushuSenPich_SXF[33];
  internal fixed uint m_anPrtTokushuSenPich_SXF[33];
  internal fixed long m_astrUDLTypeName_SXF[33];
  internal fixed uint m_anUDLTypeSegment_SXF[33];
  /// <summary>[type * 10 + segment]</summary>
  internal fixed double m_aadUDLTypePitch_SXF[33 * 10];

  // Block F: text types 1..10 at [0..9].
  internal fixed double m_adMojiX[10];
  internal fixed double m_adMojiY[10];
  internal fixed double m_adMojiD[10];
  internal fixed uint m_anMojiCol[10];
  internal double m_dMojiSizeX;
  internal double m_dMojiSizeY;
  internal double m_dMojiKankaku;
  internal uint m_nMojiColor;
  internal uint m_nMojiShu;
  internal double m_dMojiSeiriGyouKan;
  internal double m_dMojiSeiriSuu;
  internal uint m_nMojiKijunZureOn;
  /// <summary>Left, middle, right.</summary>
  internal fixed double m_adMojiKijunZureX[3];
  /// <summary>Bottom, middle, top.</summary>
  internal fixed double m_adMojiKijunZureY[3];
}
