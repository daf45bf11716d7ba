using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

/// <summary>
/// The DOS formats: .jwc drawings and .jwk figures, their headers,
/// records and the conversion of a record into a JWW record.
/// </summary>
internal static unsafe partial class Module1
{
  /// <summary>
  /// Added on X and Y to every converted JWC drawing coordinate; the viewer's JwShape.JwcOffset, which
  /// it subtracts again before it writes a JWC drawing out as .jww.
  /// </summary>
  internal const double JwcOffset = 230;

  /// <summary>Sheet width and height in mm for the paper codes 0-4 (A0-A4).</summary>
  static readonly double[] s_PaperW = { 1189, 841, 594, 420, 297 }, s_PaperH = { 841, 594, 420, 297, 210 };

  internal static CJwcHeader* ConstructJwcHeader(CJwcHeader* p)
  {
    for (int i = 0; i < 16; i++)
      p->m_afScale[i] = 1;
    return p;
  }

  static ATL.NativeHandle* JwcStrings(CJwcHeader* p) => (ATL.NativeHandle*)p->m_strLayName;

  internal static void CopyJwcHeader(CJwcHeader* dst, CJwcHeader* src)
  {
    if (dst == src)
      return;
    Strings(JwcStrings(dst), 273, true);
    *dst = *src;
    Strings(JwcStrings(dst), 273, false);
  }

  /// <summary>Frees the header with its strings.</summary>
  internal static void DeleteJwcHeader(CJwcHeader* p)
  {
    if (p == null)
      return;
    Strings(JwcStrings(p), 273, true);
    NativeMemory.Free(p);
  }

  internal static CJwkHeader* ConstructJwkHeader(CJwkHeader* p)
  {
    for (int i = 0; i < 16; i++)
      p->m_adScale[i] = 1;
    return p;
  }

  /// <summary>The figure header owns no memory of its own.</summary>
  internal static void DestructJwkHeader(CJwkHeader* p)
  {
  }

  internal static void DeleteXData(XData* p)
  {
    if (p == null)
      return;
    FreeString(&p->m_string);
    NativeMemory.Free(p);
  }

  internal static void FreeXList(CObList* list)
  {
    for (int i = 0; i < list->m_nCount; i++)
      DeleteXData((XData*)list->m_pItems[i]);
    ListFree(list, false);
  }

  /// <summary>Non-owning wrappers of a reader's records.</summary>
  internal static List<JwFile.JwcData> WrapXList(CObList* list)
  {
    var r = new List<JwFile.JwcData>(list->m_nCount);
    for (int i = 0; i < list->m_nCount; i++)
      r.Add(JwFile.JwcData.Wrap((XData*)list->m_pItems[i], true));
    return r;
  }

  /// <summary>The fields of the CSV text block at offset at: up to the NUL or LF, split at commas.</summary>
  static string[] Csv(byte[] d, int at)
  {
    int end = at;
    while (end < at + 200 && d[end] != 0 && d[end] != 10)
      end++;
    return Encoding.ASCII.GetString(d, at, end - at).Split(',');
  }

  static double Num(string[] f, int i, double def)
  {
    return i < f.Length && double.TryParse(f[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out double v) ? v : def;
  }

  /// <summary>A DOS far pointer "SSSS:OOOO" as a linear address.</summary>
  static int Far(string[] f, int i)
  {
    string[] p = i < f.Length ? f[i].Trim().Split(':') : new string[0];
    return p.Length == 2 && int.TryParse(p[0], NumberStyles.HexNumber, null, out int seg)
      && int.TryParse(p[1], NumberStyles.HexNumber, null, out int off) ? seg * 16 + off : 0;
  }

  /// <summary>A Shift-JIS string of at most max bytes, ended by a NUL, without trailing spaces.</summary>
  static string Name(byte[] d, int at, int max)
  {
    int n = Array.IndexOf(d, (byte)0, at, max);
    return ShiftJis.GetString(d, at, (n < 0 ? at + max : n) - at).TrimEnd(' ');
  }

  static void Progress(ProgressHandler progress, int done, int total)
  {
    if (progress != null && done % Math.Max(1, total / 100) == 0 && !progress(done * 100 / total))
      throw new OperationCanceledException("Reading was stopped.");
  }

  /// <summary>
  /// Reads n records of one kind at pos (the .jwc record layouts, shared by .jwk files). A text's
  /// string is found at its pool reference less poolBase, or else after the previous text's string;
  /// its sizes and pen come from the drawing's presets (h), or 2 mm and pen 1 without them.
  /// </summary>
  static void ReadRecords(byte[] d, ref int pos, int kind, int n, CJwcReaderBase* r, CJwcHeader* h,
    double unit, double orgX, double orgY, int poolAt, int pool, int poolBase, ref int done, int total, ProgressHandler progress)
  {
    int next = 0;
    for (int i = 0; i < n; i++, Progress(progress, ++done, total))
    {
      XData* x = (XData*)@new((ulong)sizeof(XData));
      ListAdd(&r->m_DataList, x);
      x->m_nKind = kind;
      x->m_dUnit = unit;
      x->m_dOrgX = orgX;
      x->m_dOrgY = orgY;
      x->m_start_x = BitConverter.ToSingle(d, pos);
      x->m_start_y = BitConverter.ToSingle(d, pos + 4);
      if (kind != KIND_TEN)
        x->m_end_x = BitConverter.ToSingle(d, pos + 8);
      switch (kind)
      {
        case KIND_SEN:
          x->m_end_y = BitConverter.ToSingle(d, pos + 12);
          x->m_nSenShu = d[pos + 16];
          x->m_nPen = d[pos + 17];
          x->m_nLayer = d[pos + 18];
          pos += 22;
          break;
        case KIND_ENKO:
          x->m_nHenpei = BitConverter.ToUInt16(d, pos + 12);
          x->m_nKaishiKaku = BitConverter.ToInt32(d, pos + 14);
          x->m_nShuryoKaku = BitConverter.ToInt32(d, pos + 18);
          x->m_nKatamukiKaku = BitConverter.ToInt32(d, pos + 22);
          x->m_nSenShu = d[pos + 26];
          x->m_nPen = d[pos + 27];
          x->m_nLayer = d[pos + 28];
          pos += 32;
          break;
        case KIND_TEN:
          x->m_nLayer = d[pos + 8];
          x->m_nPen = d[pos + 9];
          pos += 12;
          break;
        default:
          x->m_end_y = BitConverter.ToSingle(d, pos + 12);
          int t = x->m_nSenShu = d[pos + 20];
          x->m_nLayer = d[pos + 21];
          t = t <= 10 ? t : 0;
          x->m_nPen = h != null ? (byte)h->m_aMojiColor[t] : (byte)1;
          x->m_dSizeX = h != null && h->m_aMojiWidth[t] > 0 ? h->m_aMojiWidth[t] / 10.0 : 2.0;
          x->m_dSizeY = h != null && h->m_aMojiHeight[t] > 0 ? h->m_aMojiHeight[t] / 10.0 : 2.0;
          x->m_dKankaku = h != null ? h->m_aMojiPitch[t] / 10.0 : 0;
          int at = BitConverter.ToUInt16(d, pos + 18) * 16 + BitConverter.ToUInt16(d, pos + 16) - poolBase;
          at = at >= 0 && at < pool ? at : Math.Min(next, pool);
          int end = Array.IndexOf(d, (byte)0, poolAt + at, pool - at);
          int len = (end < 0 ? poolAt + pool : end) - poolAt - at;
          SetString(&x->m_string, ShiftJis.GetString(d, poolAt + at, len));
          next = at + len + 1;
          pos += 24;
          break;
      }
    }
  }

  /// <summary>
  /// Reads a .jwc drawing into r: header with names, memo, states, scales, presets and temporary
  /// points; then the lines, arcs, texts and points, and the temporary points as points. Converted
  /// coordinates are paper mm from the sheet centre plus JwcOffset.
  /// </summary>
  internal static void ReadJwc(byte[] d, CJwcReader* r, ProgressHandler progress)
  {
    if (d.Length < 800 || Encoding.ASCII.GetString(d, 0, 13) != "jw_cad(c)data")
      throw new InvalidDataException("Not a JW_CAD for DOS drawing (.jwc).");
    string[] csv0 = Csv(d, 200), csv2 = Csv(d, 600);
    int nSen = (int)Num(csv0, 0, 0), nEnko = (int)Num(csv0, 1, 0), nMoji = (int)Num(csv0, 2, 0);
    int nTen = (int)Num(csv0, 3, 0), nKari = (int)Num(csv0, 4, 0), zumen = (int)Num(csv0, 11, 0);
    int poolBase = Far(csv2, 0), pool = Far(csv2, 1) - poolBase;
    long body = 22L * nSen + 32L * nEnko + 24L * nMoji + pool + 12L * nTen + 2304;
    // The profile byte chooses the header size; the size equation decides when it does not fit.
    int hsize = d[22] == '.' ? 2389 : 2421, other = hsize == 2421 ? 2389 : 2421;
    if (hsize + body != d.Length && other + body == d.Length)
      hsize = other;
    if ((nSen | nEnko | nMoji | nTen | nKari | pool) < 0 || nKari > 100 || hsize + body > d.Length)
      throw new InvalidDataException("The counts of the .jwc overrun the file.");
    if ((uint)zumen > 4)
      throw new InvalidDataException("Unknown paper size " + zumen + " in the .jwc.");
    double w30 = Num(csv0, 30, 518);
    w30 = w30 > 0 ? w30 : 518;

    CJwcHeader* h = r->m_pHeader = ConstructJwcHeader((CJwcHeader*)@new((ulong)sizeof(CJwcHeader)));
    h->m_nZumen = zumen;
    h->m_nWriteGLay = (int)Num(csv0, 10, 0);
    string memo2 = Name(d, 72, 32);
    SetString(&h->m_strMemo, Name(d, 40, 32) + (memo2.Length > 0 ? "\r\n" + memo2 : ""));
    Marshal.Copy(d, 800, (IntPtr)h->m_afVirTenX, 909);
    Marshal.Copy(d, 1709, (IntPtr)h->m_aMojiColor, 88);
    for (int i = 0; i < 16; i++)
      h->m_afScale[i] = hsize == 2421 ? BitConverter.ToSingle(d, 1797 + 4 * i) : BitConverter.ToUInt16(d, 1797 + 2 * i);
    Marshal.Copy(d, hsize - 560, (IntPtr)h->m_anSearchGLay, 560);

    double unit = s_PaperW[zumen] / w30, orgX = JwcOffset - s_PaperW[zumen] / 2, orgY = JwcOffset - s_PaperH[zumen] / 2;
    int pos = hsize, done = 0, total = nSen + nEnko + nMoji + nTen + nKari;
    int poolAt = hsize + 22 * nSen + 32 * nEnko + 24 * nMoji;
    ReadRecords(d, ref pos, KIND_SEN, nSen, &r->m_Base, h, unit, orgX, orgY, 0, 0, 0, ref done, total, progress);
    ReadRecords(d, ref pos, KIND_ENKO, nEnko, &r->m_Base, h, unit, orgX, orgY, 0, 0, 0, ref done, total, progress);
    ReadRecords(d, ref pos, KIND_MOJI, nMoji, &r->m_Base, h, unit, orgX, orgY, poolAt, pool, poolBase, ref done, total, progress);
    pos += pool;
    ReadRecords(d, ref pos, KIND_TEN, nTen, &r->m_Base, h, unit, orgX, orgY, 0, 0, 0, ref done, total, progress);
    for (int i = 0; i < 256; i++)
      SetString(&JwcStrings(h)[i], Name(d, pos + 8 * i, 8));
    for (int i = 0; i < 16; i++)
      SetString(&JwcStrings(h)[256 + i], Name(d, pos + 2048 + 16 * i, 16));
    for (int i = 1; i <= nKari; i++, Progress(progress, ++done, total))
    {
      XData* x = (XData*)@new((ulong)sizeof(XData));
      ListAdd(&r->m_Base.m_DataList, x);
      x->m_nKind = KIND_TEN;
      x->m_bKariten = 1;
      x->m_nPen = 1;
      x->m_nLayer = h->m_abLayer[i];
      x->m_start_x = h->m_afVirTenX[i];
      x->m_start_y = h->m_afVirTenY[i];
      x->m_dUnit = unit;
      x->m_dOrgX = orgX;
      x->m_dOrgY = orgY;
    }
  }

  /// <summary>
  /// Reads a .jwk figure into r: lines, arcs, points, texts, then the pool. Coordinates are real mm
  /// from the base point; converted ones are divided by the figure's scale (paper mm).
  /// </summary>
  internal static void ReadJwk(byte[] d, CJwkReader* r, ProgressHandler progress)
  {
    if (d.Length < 400 || Encoding.ASCII.GetString(d, 0, 12) != "jw_cad(c)sym")
      throw new InvalidDataException("Not a JW_CAD for DOS figure (.jwk).");
    string[] csv = Csv(d, 200);
    int nSen = (int)Num(csv, 0, 0), nEnko = (int)Num(csv, 1, 0), nTen = (int)Num(csv, 2, 0);
    int nMoji = (int)Num(csv, 3, 0), pool = (int)Num(csv, 7, 0);
    double scale = Num(csv, 8, 1);
    scale = scale > 0 ? scale : 1;
    if ((nSen | nEnko | nTen | nMoji | pool) < 0 || 400 + 22L * nSen + 32L * nEnko + 12L * nTen + 24L * nMoji + pool > d.Length)
      throw new InvalidDataException("The counts of the .jwk overrun the file.");
    CJwkHeader* h = r->m_pHeader;
    for (int i = 0; i < 16; i++)
      h->m_adScale[i] = scale;
    int pos = 400, done = 0, total = nSen + nEnko + nTen + nMoji;
    int poolAt = 400 + 22 * nSen + 32 * nEnko + 12 * nTen + 24 * nMoji;
    ReadRecords(d, ref pos, KIND_SEN, nSen, &r->m_Base, null, 1 / scale, 0, 0, 0, 0, 0, ref done, total, progress);
    ReadRecords(d, ref pos, KIND_ENKO, nEnko, &r->m_Base, null, 1 / scale, 0, 0, 0, 0, 0, ref done, total, progress);
    ReadRecords(d, ref pos, KIND_TEN, nTen, &r->m_Base, null, 1 / scale, 0, 0, 0, 0, 0, ref done, total, progress);
    ReadRecords(d, ref pos, KIND_MOJI, nMoji, &r->m_Base, null, 1 / scale, 0, 0, poolAt, pool, 0, ref done, total, progress);
    for (int i = 0; i < r->m_Base.m_DataList.m_nCount; i++)
    {
      int lay = ((XData*)r->m_Base.m_DataList.m_pItems[i])->m_nLayer;
      h->m_anLayerData[lay >> 4] |= 1u << (lay & 15);
    }
  }

  /// <summary>
  /// A new JWW record from a JWC/JWK record: coordinates and radius in JWW paper mm (JwcOffset
  /// included for drawings), angles in radians (the text angle in degrees), the packed layer split.
  /// </summary>
  internal static CData* JwcToJww(XData* x)
  {
    CData* p = NewData(x->m_nKind);
    p->m_nPenColor = x->m_nPen;
    p->m_nLayer = (ushort)(x->m_nLayer & 15);
    p->m_nGLayer = (ushort)(x->m_nLayer >> 4);
    double sx = x->m_start_x * x->m_dUnit + x->m_dOrgX, sy = x->m_start_y * x->m_dUnit + x->m_dOrgY;
    double ex = x->m_end_x * x->m_dUnit + x->m_dOrgX, ey = x->m_end_y * x->m_dUnit + x->m_dOrgY;
    switch (x->m_nKind)
    {
      case KIND_SEN:
        CDataSen* s = (CDataSen*)p;
        p->m_nPenStyle = (byte)(x->m_nSenShu & 15);
        s->m_start_x = sx;
        s->m_start_y = sy;
        s->m_end_x = ex;
        s->m_end_y = ey;
        break;
      case KIND_ENKO:
        CDataEnko* e = (CDataEnko*)p;
        p->m_nPenStyle = (byte)(x->m_nSenShu & 15);
        e->m_start_x = sx;
        e->m_start_y = sy;
        e->m_dHankei = x->m_end_x * x->m_dUnit;
        double sweep = (x->m_nShuryoKaku - (double)x->m_nKaishiKaku) / 65536;
        e->m_radKaishiKaku = x->m_nKaishiKaku / 65536.0 * Math.PI / 180;
        e->m_radEnkoKaku = (sweep > 0 ? sweep : sweep + 360) * Math.PI / 180;
        e->m_radKatamukiKaku = x->m_nKatamukiKaku / 65536.0 * Math.PI / 180;
        e->m_dHenpeiRitsu = x->m_nHenpei / 10000.0;
        e->m_bZenEnFlg = x->m_nKaishiKaku == x->m_nShuryoKaku ? 1 : 0;
        break;
      case KIND_TEN:
        ((CDataTen*)p)->m_start_x = sx;
        ((CDataTen*)p)->m_start_y = sy;
        ((CDataTen*)p)->m_bKariten = x->m_bKariten;
        break;
      default:
        CDataMoji* m = (CDataMoji*)p;
        m->m_start_x = sx;
        m->m_start_y = sy;
        m->m_end_x = ex;
        m->m_end_y = ey;
        m->m_nMojiShu = x->m_nSenShu;
        m->m_dSizeX = x->m_dSizeX;
        m->m_dSizeY = x->m_dSizeY;
        m->m_dKankaku = x->m_dKankaku;
        m->m_degKakudo = Math.Atan2(ey - sy, ex - sx) * 180 / Math.PI;
        SetString(&m->m_strFontName, "ＭＳ ゴシック");
        SetString(&m->m_string, GetString(&x->m_string));
        break;
    }
    return p;
  }
}
