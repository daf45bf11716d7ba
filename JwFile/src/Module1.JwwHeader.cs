/*
 * Builds, copies, frees and serializes the JWW drawing header. ConstructJwwHeader zeroes the
 * struct and fills it from the static tables below, with LTypes unpacking the four-value line-type
 * rows. CopyJwwHeader and DeleteJwwHeader both go through HeaderStrings, so the native strings the
 * header owns are freed or duplicated around each byte copy. SerializeJwwHeader walks the fields
 * in file order through one JwArchive for both reading and writing. The version it handles first
 * decides which optional blocks follow, and it also sets the archive's version, which record
 * serialization later tests.
 */
using System;
using System.IO;
using System.Text;

/// <summary>
/// The JWW header (CJwwHeader): a new drawing's values, deep copy, teardown and its bytes in a file.
/// </summary>
internal static unsafe partial class Module1
{
  /// <summary>
  /// Compared against the first 8 bytes of the file; unlike the .jws signature it has no padded
  /// block.
  /// </summary>
  static readonly byte[] s_JwwSignature = Encoding.ASCII.GetBytes("JwwData.");

  // Tables of a new drawing, as JW_CAD writes them.
  static readonly uint[] s_PenColor = { 0xFFFFFF, 0xC0C000, 0x000000, 0x00C000, 0x00C0C0, 0xC000C0, 0xFF0000, 0x808000, 0x8000FF, 0xC0C0C0 };
  static readonly uint[] s_PrtPenColor = { 0xFFFFFF, 0xFFFF00, 0x000000, 0x00FF00, 0x00FFFF, 0xFF00FF, 0xFF0000, 0x808000, 0x0000FF, 0xC0C0C0 };
  static readonly uint[] s_PrtPenWidth = { 1, 1, 2, 3, 4, 5, 6, 7, 8, 1 };
  static readonly double[] s_PrtTenHankei = { 1.0, 0.2, 0.3, 0.4, 0.5, 0.5, 0.5, 0.5, 0.5, 1.0 };
  /// <summary>Per line type 2..9, then 16..19: pattern, dots per unit, pitch, printer pitch.</summary>
  static readonly uint[] s_LType = {
    0x99999999, 4, 1, 10, 0xC3C3C3C3, 8, 1, 10, 0xE7E7E7E7, 8, 1, 10, 0xF99FF99F, 16, 1, 10,
    0xFFF99FFF, 32, 1, 10, 0xF24FF24F, 16, 1, 10, 0xFFF24FFF, 32, 1, 10, 0x22222222, 4, 1, 10,
    0xFFF99FFF, 32, 2, 20, 0xFFF24FFF, 32, 2, 20, 0xFFFE7FFF, 32, 2, 20, 0xFFFE7FFF, 32, 4, 40 };
  /// <summary>
  /// Indexed like s_ColorNameSXF: entry i is the default value of SXF colour i. Entries 0 and 1 are
  /// both 0, and ConstructJwwHeader uses this table only for indices below 17.
  /// </summary>
  static readonly uint[] s_ColorSXF = { 0, 0, 0xFF, 0xFF00, 0xFF0000, 0xFFFF, 0xFF00FF, 0xFFFF00, 0xFFFFFF,
    0x8000C0, 0x4080C0, 0x0080FF, 0x80C080, 0xFF8000, 0xFF4080, 0xC0C0C0, 0x808080 };
  static readonly string[] s_ColorNameSXF = { "", "black", "red", "green", "blue", "yellow", "magenta", "cyan", "white",
    "deeppink", "brown", "orange", "lightgreen", "lightblue", "lavender", "lightgray", "darkgray" };
  /// <summary>SXF line types 31..45: pattern, printer pitch (dots 32 or 16/8 by the pattern's period, pitch 1).</summary>
  static readonly uint[] s_LTypeSXF = { 0xFFFFFFFF, 10, 0xFE3FFE3F, 15, 0xF00FF00F, 24, 0xFFFBBFFF, 15, 0xFFEEEFFF, 17,
    0xFFBBBBFF, 19, 0x10101010, 7, 0xFFFDBFFF, 19, 0xFFF6DFFF, 24, 0xFFE083FF, 9, 0xFC7FF11F, 17, 0xFF8421FF, 11,
    0xF8FF888F, 19, 0xFE10843F, 13, 0xF9FF249F, 20 };
  /// <summary>
  /// Names for SXF line-type indices 0..16, written into the first 17 of the 33 name slots. Index 0
  /// is empty, and ConstructJwwHeader gives index 16 the all-ones pattern.
  /// </summary>
  static readonly string[] s_LTypeNameSXF = { "", "continuous", "dashed", "dashed spaced", "long dashed dotted",
    "long dashed double-dotted", "long dashed triplicate-dotted", "dotted", "chain", "chain double dash",
    "dashed dotted", "double-dashed dotted", "dashed double-dotted", "double-dashed double-dotted",
    "dashed triplicate-dotted", "double-dashed triplicate-dotted", "undefined" };
  /// <summary>Dash/gap pairs of each SXF line type: D 6/1.5, S 6/6, L 12/1.5, d 0.25/1.5, C 3.5/1.5.</summary>
  static readonly string[] s_LTypePairsSXF = { "", "", "D", "S", "Ld", "Ldd", "Lddd", "d", "LC", "LCC",
    "Dd", "DDd", "Ddd", "DDdd", "Dddd", "DDddd" };

  /// <summary>The values of a new drawing: version 600, A3, 16 groups at scale 1 with layer 0 current.</summary>
  internal static CJwwHeader* ConstructJwwHeader(CJwwHeader* p)
  {
    *p = default;
    p->m_nVersion = 600;
    p->m_nZumen = 3;
    for (int g = 0; g < 16; g++)
    {
      // Group 0, and layer 0 inside every group, take state 3; all others take 2. m_aanLay is
      // flat, so layer l of group g sits at g*16+l (group 2, layer 5 → 37).
      p->m_anGLay[g] = g == 0 ? 3u : 2u;
      p->m_adScale[g] = 1.0;
      for (int l = 0; l < 16; l++)
        p->m_aanLay[g * 16 + l] = l == 0 ? 3u : 2u;
    }
    // Fixed values for a new drawing; section B of SerializeJwwHeader stores them unchanged.
    p->m_anDummyB[0] = 25000;
    p->m_lnSunpou[0] = 2002111;
    p->m_lnSunpou[1] = 5;
    p->m_lnSunpou[2] = 50150030;
    p->m_lnSunpou[3] = 11000000;
    p->m_lnSunpou[4] = 4100;
    p->m_nDummyB = 9516;
    p->m_nMaxDrawWid = 100;
    p->m_dPrtBairitsu = 1.0;
    p->m_dMemoriHyoujiMin = 15.0;
    p->m_dMemoriX = p->m_dMemoriY = 5.0;
    p->m_dKageIdo = 36.0;
    p->m_dTenkuuZuEnkoR = 50.0;
    p->m_dBairitsu = p->m_dHanniBairitsu = 1.0;
    for (int i = 0; i < 8; i++)
    {
      p->m_dZoomJumpBairitsu[i] = 1.0;
      // Every zoom-jump slot starts with group uint.MaxValue; these group values are only
      // serialized from version 300.
      p->m_nZoomJumpGLay[i] = uint.MaxValue;
    }
    p->m_nMojiBG = 11;
    for (int i = 0; i < 10; i++)
    {
      // Pens 0..9 take their screen and printer colours and printer widths from the parallel
      // tables; every screen width is 1.
      p->m_aPenColor[i] = s_PenColor[i];
      p->m_anPenWidth[i] = 1;
      p->m_aPrtPenColor[i] = s_PrtPenColor[i];
      p->m_anPrtPenWidth[i] = s_PrtPenWidth[i];
      p->m_adPrtTenHankei[i] = s_PrtTenHankei[i];
    }
    // Rows 0..7 of s_LType fill the eight normal line types, and rows 8..11 fill the four double
    // ones.
    LTypes(p->m_alLType, p->m_anTokushuSenUintDot, p->m_anTokushuSenPich, p->m_anPrtTokushuSenPich, 0, 8);
    LTypes(p->m_alLType_Double, p->m_anTokushuSenUintDot_Double, p->m_anTokushuSenPich_Double, p->m_anPrtTokushuSenPich_Double, 8, 4);
    for (int i = 0; i < 5; i++)
    {
      // All five random line types share one pattern. Screen and printer widths are 1 for the
      // first two and 2 for the rest. The pitches rise by 1 on screen (3..7) and by 5 for the
      // printer (5..25).
      p->m_alLType_Rnd[i] = 0xCCB2B32A;
      p->m_anRandSenWide[i] = p->m_anPrtRandSenWide[i] = i < 2 ? 1u : 2u;
      p->m_anTokushuSenPich_Rnd[i] = (uint)(3 + i);
      p->m_anPrtTokushuSenPich_Rnd[i] = (uint)(5 + 5 * i);
    }
    p->m_nLayJunPrint = p->m_nColJunPrint = 1;
    p->m_nPrtDispOnlyNonDraw = 10;
    for (int i = 0; i < 3; i++)
      p->m_anEyeKaku[i] = -4500;
    p->m_adEye[0] = 2000.0;
    p->m_adEye[1] = p->m_adEye[2] = p->m_adEye[3] = 1000000.0;
    p->m_adEye[4] = 35.264389682754654;
    p->m_SolidColor = 0x808080;
    for (int i = 0; i < 257; i++)
    {
      // Colours 0..16 come from s_ColorSXF, 17..32 get 0xC0C0C0, and 33..256 get 0. Screen and
      // printer receive the same value, width 18 and printer point radius 0.18.
      uint c = i < 17 ? s_ColorSXF[i] : i < 33 ? 0xC0C0C0u : 0u;
      p->m_aPenColor_SXF[i] = p->m_aPrtPenColor_SXF[i] = c;
      p->m_anPenWidth_SXF[i] = p->m_anPrtPenWidth_SXF[i] = 18;
      p->m_adPrtTenHankei_SXF[i] = 0.18;
      // Only the 17 named colours get a string. The other name slots stay null, which GetString
      // reads as empty.
      if (i < 17)
        SetString((ATL.NativeHandle*)p->m_astrUDColorName_SXF + i, s_ColorNameSXF[i]);
    }
    for (int i = 0; i < 33; i++)
    {
      // For i 1..15, the pattern is s_LTypeSXF[2i-2] and the printer pitch is s_LTypeSXF[2i-1], so
      // i = 2 gets 0xFE3FFE3F and 15. Index 16 is all ones; index 0 and 17..32 get pattern 0, with
      // printer pitch 0 or 10.
      uint pattern = i >= 1 && i <= 15 ? s_LTypeSXF[i * 2 - 2] : i == 16 ? 0xFFFFFFFF : 0;
      p->m_alLType_SXF[i] = pattern;
      // Dots per unit are 16 for indices 2, 3, 18 and 19, 8 for 7 and 23, 0 for index 0, and 32
      // otherwise.
      p->m_anTokushuSenUintDot_SXF[i] = i == 0 ? 0u : i == 2 || i == 3 || i == 18 || i == 19 ? 16u : i == 7 || i == 23 ? 8u : 32u;
      p->m_anTokushuSenPich_SXF[i] = i == 0 ? 0u : 1u;
      p->m_anPrtTokushuSenPich_SXF[i] = i == 0 ? 0u : i >= 1 && i <= 15 ? s_LTypeSXF[i * 2 - 1] : 10u;
      if (i < 17)
        SetString((ATL.NativeHandle*)p->m_astrUDLTypeName_SXF + i, s_LTypeNameSXF[i]);
      if (i < 16)
      {
        // Each letter gives one dash/gap pair in the 10 doubles reserved per type, and the segment
        // count is twice the letters. For example, "Ldd" gives 6 segments: 12/1.5, 0.25/1.5,
        // 0.25/1.5. The longest, "DDddd", fills all 10.
        string pairs = s_LTypePairsSXF[i];
        p->m_anUDLTypeSegment_SXF[i] = (uint)(pairs.Length * 2);
        for (int k = 0; k < pairs.Length; k++)
        {
          double* d = p->m_aadUDLTypePitch_SXF + i * 10 + k * 2;
          d[0] = pairs[k] switch { 'L' => 12.0, 'd' => 0.25, 'C' => 3.5, _ => 6.0 };
          d[1] = pairs[k] == 'S' ? 6.0 : 1.5;
        }
      }
    }
    // Ten square text size presets, each with colour 2; the current text size is 3 by 3.
    double[] moji = { 2, 2.5, 3, 3.5, 4, 4.5, 5, 6, 8, 10 };
    for (int i = 0; i < 10; i++)
    {
      p->m_adMojiX[i] = p->m_adMojiY[i] = moji[i];
      p->m_anMojiCol[i] = 2;
    }
    p->m_dMojiSizeX = p->m_dMojiSizeY = 3.0;
    p->m_nMojiColor = 2;
    p->m_nMojiShu = 3;
    p->m_nMojiKijunZureOn = 1;
    // Anchor offsets 0 and 2 are -0.5 and 0.5; entry 1 stays 0 from the zeroing at the top.
    p->m_adMojiKijunZureX[0] = p->m_adMojiKijunZureY[0] = -0.5;
    p->m_adMojiKijunZureX[2] = p->m_adMojiKijunZureY[2] = 0.5;
    return p;
  }

  /// <summary>
  /// Unpacks n rows of s_LType, starting at row from, into four parallel arrays. Row r lives at
  /// s_LType[r*4..r*4+3], so from = 8 starts reading at index 32.
  /// </summary>
  static void LTypes(uint* type, uint* dot, uint* pich, uint* prt, int from, int n)
  {
    for (int i = 0; i < n; i++)
    {
      type[i] = s_LType[(from + i) * 4];
      dot[i] = s_LType[(from + i) * 4 + 1];
      pich[i] = s_LType[(from + i) * 4 + 2];
      prt[i] = s_LType[(from + i) * 4 + 3];
    }
  }

  /// <summary>Frees (free set) or duplicates (after a byte copy) every string of the header.</summary>
  static void HeaderStrings(CJwwHeader* p, bool free)
  {
    // These five runs are all the native strings the header owns. A string field added to
    // CJwwHeader must be listed here too, or a copy would share its pointer and a delete would
    // leave it allocated.
    Strings(&p->m_strMemo, 1, free);
    Strings((ATL.NativeHandle*)p->m_aStrLayName, 256, free);
    Strings((ATL.NativeHandle*)p->m_aStrGLayName, 16, free);
    Strings((ATL.NativeHandle*)p->m_astrUDColorName_SXF, 257, free);
    Strings((ATL.NativeHandle*)p->m_astrUDLTypeName_SXF, 33, free);
  }

  /// <summary>Deep copy of src over dst: dst's strings are freed, src's duplicated.</summary>
  internal static void CopyJwwHeader(CJwwHeader* dst, CJwwHeader* src)
  {
    // Self-copy returns early, because freeing dst's strings first would also free src's.
    if (dst == src)
      return;
    // dst's strings are freed before the byte copy overwrites their pointers. Afterwards dst holds
    // src's pointers, which the second call replaces with copies.
    HeaderStrings(dst, true);
    *dst = *src;
    HeaderStrings(dst, false);
  }

  internal static void DeleteJwwHeader(CJwwHeader* p)
  {
    if (p == null)
      return;
    // The strings go first, then the block; delete ignores the size it is given.
    HeaderStrings(p, true);
    delete(p, (ulong)sizeof(CJwwHeader));
  }

  /// <summary>Rows of n entries whose dwords the file interleaves: col0[0], col1[0], ..., col0[1], ...</summary>
  static void Rows(JwArchive ar, int n, params uint*[] cols)
  {
    // The outer loop runs over entries and the inner loop over columns, so with columns a and b
    // and n = 2 the order is a[0], b[0], a[1], b[1]. With n = 1 and offset pointers, it handles
    // one interleaved pair.
    for (int i = 0; i < n; i++)
      foreach (uint* c in cols)
        ar.Serialize(ref c[i]);
  }

  /// <summary>
  /// The signature, the data version (which sets the archive's; 230..700) and the header fields in
  /// file order, in both directions.
  /// </summary>
  internal static void SerializeJwwHeader(JwArchive ar, CJwwHeader* p)
  {
    // Bytes is given the signature and its result is compared in either direction. A mismatch
    // throws before any header field is touched.
    byte[] sig = ar.Bytes(s_JwwSignature, 8);
    if (!sig.AsSpan().SequenceEqual(s_JwwSignature))
      throw new InvalidDataException("Not a JWW file.");
    // SerializeVersion rejects versions outside 230..700 and sets ar.Version, which SerializeData
    // later tests against 351 and 420. v keeps the same value for the tests in this method.
    SerializeVersion(ar, ref p->m_nVersion);
    uint v = p->m_nVersion;
    // A: memo, paper, layer groups and layers.
    ar.Serialize(&p->m_strMemo);
    ar.Serialize(ref p->m_nZumen);
    ar.Serialize(ref p->m_nWriteGLay);
    // For each group: state, write layer, scale and protection, then its 16 layers as
    // state/protection pairs.
    for (int g = 0; g < 16; g++)
    {
      ar.Serialize(ref p->m_anGLay[g]);
      ar.Serialize(ref p->m_anWriteLay[g]);
      ar.Serialize(ref p->m_adScale[g]);
      ar.Serialize(ref p->m_anGLayProtect[g]);
      for (int l = g * 16; l < g * 16 + 16; l++)
        Rows(ar, 1, p->m_aanLay + l, p->m_aanLayProtect + l);
    }
    // B: fixed settings.
    ar.Serialize(p->m_anDummyB, 14);
    ar.Serialize(p->m_lnSunpou, 5);
    ar.Serialize(ref p->m_nDummyB);
    ar.Serialize(ref p->m_nMaxDrawWid);
    // A field pointer with a count covers that many consecutive struct fields; here
    // m_DPPrtGenten_x and the two fields after it. The struct order therefore fixes the file
    // order.
    ar.Serialize(&p->m_DPPrtGenten_x, 3);
    ar.Serialize(ref p->m_nPrtSet);
    ar.Serialize(ref p->m_nMemoriMode);
    ar.Serialize(&p->m_dMemoriHyoujiMin, 5);
    // C: names.
    for (int i = 0; i < 256; i++)
      ar.Serialize((ATL.NativeHandle*)p->m_aStrLayName + i);
    for (int i = 0; i < 16; i++)
      ar.Serialize((ATL.NativeHandle*)p->m_aStrGLayName + i);
    // D: view, drawing aids, pens, line types, print flags.
    ar.Serialize(&p->m_dKageLevel, 2);
    ar.Serialize(ref p->m_nKage9_15JiFlg);
    ar.Serialize(ref p->m_dKabeKageLevel);
    // Below version 300 there are no fields here, only 4 zoom-jump slots without their group, and
    // no dummy or text-background block. Those fields keep whatever they held before.
    if (v >= 300)
      ar.Serialize(&p->m_dTenkuuZuLevel, 2);
    ar.Serialize(ref p->m_nMMTani3D);
    ar.Serialize(&p->m_dBairitsu, 6);
    for (int i = 0; i < (v >= 300 ? 8 : 4); i++)
    {
      ar.Serialize(ref p->m_dZoomJumpBairitsu[i]);
      ar.Serialize(ref p->m_DPZoomJumpGenten_x[i]);
      ar.Serialize(ref p->m_DPZoomJumpGenten_y[i]);
      if (v >= 300)
        ar.Serialize(ref p->m_nZoomJumpGLay[i]);
    }
    if (v >= 300)
    {
      ar.Serialize(p->m_adDummyD, 3);
      ar.Serialize(ref p->m_nDummyD);
      ar.Serialize(p->m_adDummyD + 3, 2);
      ar.Serialize(ref p->m_dMojiBG);
      ar.Serialize(ref p->m_nMojiBG);
    }
    ar.Serialize(p->m_adFukusenSuuchi, 10);
    ar.Serialize(ref p->m_dRyoygawaFukusenTomeDe);
    // Screen pens are one interleaved run of 10 colour/width pairs, while each printer pen carries
    // its point radius right after its pair.
    Rows(ar, 10, p->m_aPenColor, p->m_anPenWidth);
    for (int i = 0; i < 10; i++)
    {
      Rows(ar, 1, p->m_aPrtPenColor + i, p->m_anPrtPenWidth + i);
      ar.Serialize(ref p->m_adPrtTenHankei[i]);
    }
    Rows(ar, 8, p->m_alLType, p->m_anTokushuSenUintDot, p->m_anTokushuSenPich, p->m_anPrtTokushuSenPich);
    Rows(ar, 5, p->m_alLType_Rnd, p->m_anRandSenWide, p->m_anTokushuSenPich_Rnd, p->m_anPrtRandSenWide, p->m_anPrtTokushuSenPich_Rnd);
    Rows(ar, 4, p->m_alLType_Double, p->m_anTokushuSenUintDot_Double, p->m_anTokushuSenPich_Double, p->m_anPrtTokushuSenPich_Double);
    // Count 11 spans m_nDrawGamenTen and the ten fields after it in struct order.
    ar.Serialize(&p->m_nDrawGamenTen, 11);
    ar.Serialize(ref p->m_lnDrawTime);
    ar.Serialize(ref p->m_nEyeInit);
    ar.Serialize((uint*)p->m_anEyeKaku, 3);
    ar.Serialize(p->m_adEye, 5);
    ar.Serialize(&p->m_dSenNagasa, 4);
    ar.Serialize(ref p->m_nSolidNinniColor);
    ar.Serialize(ref p->m_SolidColor);
    // E: SXF colours and line types.
    if (v >= 420)
    {
      Rows(ar, 257, p->m_aPenColor_SXF, p->m_anPenWidth_SXF);
      for (int i = 0; i < 257; i++)
      {
        ar.Serialize((ATL.NativeHandle*)p->m_astrUDColorName_SXF + i);
        Rows(ar, 1, p->m_aPrtPenColor_SXF + i, p->m_anPrtPenWidth_SXF + i);
        ar.Serialize(ref p->m_adPrtTenHankei_SXF[i]);
      }
      Rows(ar, 33, p->m_alLType_SXF, p->m_anTokushuSenUintDot_SXF, p->m_anTokushuSenPich_SXF, p->m_anPrtTokushuSenPich_SXF);
      for (int i = 0; i < 33; i++)
      {
        ar.Serialize((ATL.NativeHandle*)p->m_astrUDLTypeName_SXF + i);
        ar.Serialize(ref p->m_anUDLTypeSegment_SXF[i]);
        // i*10 locates type i's row of ten doubles, the same layout ConstructJwwHeader fills.
        ar.Serialize(p->m_aadUDLTypePitch_SXF + i * 10, 10);
      }
    }
    // F: text presets and anchor offsets.
    for (int i = 0; i < 10; i++)
    {
      ar.Serialize(ref p->m_adMojiX[i]);
      ar.Serialize(ref p->m_adMojiY[i]);
      ar.Serialize(ref p->m_adMojiD[i]);
      ar.Serialize(ref p->m_anMojiCol[i]);
    }
    ar.Serialize(&p->m_dMojiSizeX, 3);
    ar.Serialize(ref p->m_nMojiColor);
    ar.Serialize(ref p->m_nMojiShu);
    ar.Serialize(&p->m_dMojiSeiriGyouKan, 2);
    ar.Serialize(ref p->m_nMojiKijunZureOn);
    ar.Serialize(p->m_adMojiKijunZureX, 3);
    ar.Serialize(p->m_adMojiKijunZureY, 3);
  }
}
