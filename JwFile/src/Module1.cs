/*
 * Manages the native-memory side of the library. It provides zeroed allocations, NUL-terminated
 * UTF-16 strings behind ATL.NativeHandle, growable pointer lists, and drawing records picked by a
 * kind code whose byte sizes come from s_Sizes. NewData creates records, CloneData and CopyData
 * deep-copy them (byte copy, then DuplicateOwned gives the copy its own strings), and DeleteData
 * frees them through FreeOwned, which also frees a list record's items. SerializeData moves a
 * record's fields through JwArchive, with optional fields chosen by ar.Version, pen style or pen
 * colour. The static constructor registers code pages so that ShiftJis can be fetched.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

/// <summary>
/// The native half of the library: allocation, strings, item records and their copies.
/// </summary>
internal static unsafe partial class Module1
{
  /// <summary>
  /// The kind indexes s_ClassNames and s_Sizes, so 1..8 are the valid kinds; index 0 has no class
  /// name and size 0.
  /// </summary>
  internal const int KIND_SEN = 1, KIND_ENKO = 2, KIND_TEN = 3, KIND_MOJI = 4, KIND_SOLID = 5,
    KIND_BLOCK = 6, KIND_SUNPOU = 7, KIND_LIST = 8;

  /// <summary>Class names in the archive, indexed by kind.</summary>
  internal static readonly string[] s_ClassNames = { null, "CDataSen", "CDataEnko", "CDataTen",
    "CDataMoji", "CDataSolid", "CDataBlock", "CDataSunpou", "CDataList" };

  /// <summary>
  /// NewData and CloneData allocate exactly this many bytes, and CopyData copies this many by src's
  /// kind, so dst must be at least that large.
  /// </summary>
  static readonly int[] s_Sizes = { 0, sizeof(CDataSen), sizeof(CDataEnko), sizeof(CDataTen),
    sizeof(CDataMoji), sizeof(CDataSolid), sizeof(CDataBlock), sizeof(CDataSunpou), sizeof(CDataList) };

  /// <summary>Strings are written as Shift-JIS when set, as UTF-16 when not.</summary>
  internal static bool s_bMBCS = true;

  /// <summary>Version of the JWW clipboard data.</summary>
  internal static int s_nClipVersion = 600;

  static Module1()
  {
    // Code page 932 is not built into .NET's default encodings; without this registration ShiftJis
    // would fail.
    Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
  }

  /// <summary>
  /// Looked up on every access; it depends on the registration in the static constructor.
  /// </summary>
  internal static Encoding ShiftJis => Encoding.GetEncoding(932);

  /// <summary>
  /// Records and headers start zeroed, so unset numbers, string pointers and lists read as 0, null
  /// or empty.
  /// </summary>
  internal static void* @new(ulong size) => NativeMemory.AllocZeroed((nuint)size);

  /// <summary>
  /// The size is ignored; both overloads only free.
  /// </summary>
  internal static void delete(void* p, ulong size) => NativeMemory.Free(p);

  internal static void delete(void* p) => NativeMemory.Free(p);

  /// <summary>
  /// A null pointer reads as the empty string, matching SetString, which stores null for empty
  /// input.
  /// </summary>
  internal static string GetString(ATL.NativeHandle* h) => h->m_psz == null ? "" : new string(h->m_psz);

  internal static void SetString(ATL.NativeHandle* h, string s)
  {
    // The old buffer is freed first, so setting a handle repeatedly does not leak; a null or empty
    // s leaves the handle null.
    FreeString(h);
    if (string.IsNullOrEmpty(s))
      return;
    // Allocates s.Length + 1 two-byte units; "AB" takes 6 bytes with its terminator.
    char* p = (char*)NativeMemory.Alloc((nuint)(s.Length + 1), 2);
    s.AsSpan().CopyTo(new Span<char>(p, s.Length));
    p[s.Length] = '\0';
    h->m_psz = p;
  }

  internal static void FreeString(ATL.NativeHandle* h)
  {
    // Nulling the pointer makes a second FreeString harmless, since NativeMemory.Free ignores
    // null.
    NativeMemory.Free(h->m_psz);
    h->m_psz = null;
  }

  /// <summary>
  /// Frees n consecutive strings, or (free false) gives them their own copies after a byte copy of
  /// the struct holding them.
  /// </summary>
  internal static void Strings(ATL.NativeHandle* h, int n, bool free)
  {
    for (int i = 0; i < n; i++)
    {
      // The text is read before the slot is reset. After a byte copy the slot still points at the
      // source's buffer; default drops that pointer without freeing it, so SetString allocates a
      // new one.
      string s = free ? null : GetString(h + i);
      if (free)
        FreeString(h + i);
      else
      {
        h[i] = default;
        SetString(h + i, s);
      }
    }
  }

  internal static void ListAdd(CObList* list, void* item)
  {
    // Capacity doubles from a minimum of 8 (0 → 8 → 16 → 32). On a default list, Realloc of the
    // null array acts as a first allocation.
    if (list->m_nCount == list->m_nCapacity)
    {
      list->m_nCapacity = Math.Max(8, list->m_nCapacity * 2);
      list->m_pItems = (void**)NativeMemory.Realloc(list->m_pItems, (nuint)(list->m_nCapacity * sizeof(void*)));
    }
    list->m_pItems[list->m_nCount++] = item;
  }

  /// <summary>Frees the array; with owned set, the items too.</summary>
  internal static void ListFree(CObList* list, bool owned)
  {
    // Items are treated as CData records. Lists holding other items, such as XData or images, pass
    // false and free their items themselves.
    if (owned)
      for (int i = 0; i < list->m_nCount; i++)
        DeleteData((CData*)list->m_pItems[i]);
    // Resetting to default leaves the list empty and usable again with ListAdd.
    NativeMemory.Free(list->m_pItems);
    *list = default;
  }

  /// <summary>A new zeroed record of the kind, with the defaults of a new item.</summary>
  internal static CData* NewData(int kind)
  {
    // kind indexes s_Sizes, so it must be one of the KIND_ values.
    CData* p = (CData*)@new((ulong)s_Sizes[kind]);
    InitData(p, kind);
    return p;
  }

  static void InitData(CData* p, int kind)
  {
    p->m_nKind = kind;
    // Every kind starts with pen style 1 and pen colour 1; ratio and scale fields that must not be
    // 0 get 1.
    p->m_nPenStyle = 1;
    p->m_nPenColor = 1;
    switch (kind)
    {
      case KIND_ENKO: ((CDataEnko*)p)->m_dHenpeiRitsu = 1.0; break;
      case KIND_TEN: ((CDataTen*)p)->m_dBairitsu = 1.0; break;
      case KIND_BLOCK: ((CDataBlock*)p)->m_dBairitsuX = ((CDataBlock*)p)->m_dBairitsuY = 1.0; break;
      case KIND_SUNPOU:
        CDataSunpou* s = (CDataSunpou*)p;
        // A dimension embeds eight sub-records, each given its own base kind so FreeOwned,
        // DuplicateOwned and SerializeData handle it by that kind.
        InitData(&s->m_Sen.m_Base, KIND_SEN);
        InitData(&s->m_Moji.m_Base, KIND_MOJI);
        InitData(&s->m_SenHo1.m_Base, KIND_SEN);
        InitData(&s->m_SenHo2.m_Base, KIND_SEN);
        InitData(&s->m_Ten1.m_Base, KIND_TEN);
        InitData(&s->m_Ten2.m_Base, KIND_TEN);
        InitData(&s->m_TenHo1.m_Base, KIND_TEN);
        InitData(&s->m_TenHo2.m_Base, KIND_TEN);
        break;
    }
  }

  /// <summary>Frees a record with the strings and items it owns.</summary>
  internal static void DeleteData(CData* p)
  {
    if (p == null)
      return;
    FreeOwned(p);
    NativeMemory.Free(p);
  }

  static void FreeOwned(CData* p)
  {
    // Only text strings, a dimension's embedded text, and a list's name and items are owned; other
    // kinds hold plain values.
    switch ((int)p->m_nKind)
    {
      case KIND_MOJI:
        // Count 2 covers m_strFontName and the handle that follows it, so the two must stay
        // adjacent in CDataMoji.
        Strings(&((CDataMoji*)p)->m_strFontName, 2, true);
        break;
      case KIND_SUNPOU:
        // Of a dimension's sub-records, only the text owns strings.
        FreeOwned(&((CDataSunpou*)p)->m_Moji.m_Base);
        break;
      case KIND_LIST:
        FreeString(&((CDataList*)p)->m_strName);
        ListFree(&((CDataList*)p)->m_DataList, true);
        break;
    }
  }

  /// <summary>Gives the copy its own strings and items after a byte copy.</summary>
  static void DuplicateOwned(CData* p)
  {
    switch ((int)p->m_nKind)
    {
      case KIND_MOJI:
        Strings(&((CDataMoji*)p)->m_strFontName, 2, false);
        break;
      case KIND_SUNPOU:
        DuplicateOwned(&((CDataSunpou*)p)->m_Moji.m_Base);
        break;
    }
  }

  /// <summary>A new record holding a deep copy of src.</summary>
  internal static CData* CloneData(CData* src)
  {
    // src's kind picks the size, so the copy gets the same kind and length.
    int size = s_Sizes[(int)src->m_nKind];
    CData* p = (CData*)@new((ulong)size);
    // The byte copy first shares src's string pointers; DuplicateOwned then replaces them with
    // fresh copies.
    Buffer.MemoryCopy(src, p, size, size);
    DuplicateOwned(p);
    return p;
  }

  /// <summary>Deep copy of src over dst in place, so pointers into dst stay valid.</summary>
  static void CopyData(CData* dst, CData* src)
  {
    if (dst == src)
      return;
    int size = s_Sizes[(int)src->m_nKind];
    // dst's own strings are freed before being overwritten, and the record keeps its address.
    FreeOwned(dst);
    Buffer.MemoryCopy(src, dst, size, size);
    DuplicateOwned(dst);
  }

  /// <summary>Copies the base attributes only; the kind stays.</summary>
  internal static void CopyDataBase(CData* dst, CData* src)
  {
    // Only the CData base part is assigned; the fields after it are untouched, and the saved kind
    // keeps dst's type code.
    long kind = dst->m_nKind;
    *dst = *src;
    dst->m_nKind = kind;
  }

  internal static void CopyDataEnko(CDataEnko* dst, CDataEnko* src) => CopyData((CData*)dst, (CData*)src);
  internal static void CopyDataTen(CDataTen* dst, CDataTen* src) => CopyData((CData*)dst, (CData*)src);
  internal static void CopyDataMoji(CDataMoji* dst, CDataMoji* src) => CopyData((CData*)dst, (CData*)src);
  internal static void CopyDataSolid(CDataSolid* dst, CDataSolid* src) => CopyData((CData*)dst, (CData*)src);
  internal static void CopyDataBlock(CDataBlock* dst, CDataBlock* src) => CopyData((CData*)dst, (CData*)src);
  internal static void CopyDataSunpou(CDataSunpou* dst, CDataSunpou* src) => CopyData((CData*)dst, (CData*)src);

  static void SerializeBase(JwArchive ar, CData* p)
  {
    ar.Serialize(ref p->m_lGroup);
    ar.Serialize(ref p->m_nPenStyle);
    ar.Serialize(ref p->m_nPenColor);
    // Pen width is part of the record only from version 351.
    if (ar.Version >= 351)
      ar.Serialize(ref p->m_nPenWidth);
    ar.Serialize(ref p->m_nLayer);
    ar.Serialize(ref p->m_nGLayer);
    ar.Serialize(ref p->m_sFlg);
  }

  /// <summary>The record's own bytes (no tag), by kind, as the format lays them out.</summary>
  internal static void SerializeData(JwArchive ar, CData* p)
  {
    // The base fields come first for every kind, including each embedded dimension sub-record.
    SerializeBase(ar, p);
    switch ((int)p->m_nKind)
    {
      case KIND_SEN:
        ar.Serialize(&((CDataSen*)p)->m_start_x, 4);
        break;
      case KIND_ENKO:
        ar.Serialize(&((CDataEnko*)p)->m_start_x, 7);
        ar.Serialize(ref ((CDataEnko*)p)->m_bZenEnFlg);
        break;
      case KIND_TEN:
        CDataTen* t = (CDataTen*)p;
        ar.Serialize(&t->m_start_x, 2);
        ar.Serialize(ref t->m_bKariten);
        // Pen style 100 marks a point that carries a code and two more values; other points end
        // after m_bKariten.
        if (p->m_nPenStyle == 100)
        {
          ar.Serialize(ref t->m_nCode);
          ar.Serialize(&t->m_radKaitenKaku, 2);
        }
        break;
      case KIND_MOJI:
        CDataMoji* m = (CDataMoji*)p;
        ar.Serialize(&m->m_start_x, 4);
        ar.Serialize(ref m->m_nMojiShu);
        ar.Serialize(&m->m_dSizeX, 4);
        ar.Serialize(&m->m_strFontName);
        ar.Serialize(&m->m_string);
        break;
      case KIND_SOLID:
        ar.Serialize(&((CDataSolid*)p)->m_start_x, 8);
        // Only pen colour 10 stores an explicit colour value.
        if (p->m_nPenColor == 10)
          ar.Serialize(ref ((CDataSolid*)p)->m_Color);
        break;
      case KIND_BLOCK:
        ar.Serialize(&((CDataBlock*)p)->m_DPKijunTen_x, 5);
        ar.Serialize(ref ((CDataBlock*)p)->m_nNumber);
        break;
      case KIND_SUNPOU:
        CDataSunpou* s = (CDataSunpou*)p;
        SerializeData(ar, &s->m_Sen.m_Base);
        SerializeData(ar, &s->m_Moji.m_Base);
        // Before version 420 a dimension holds only its line and text; the flag and six more
        // sub-records follow from 420.
        if (ar.Version >= 420)
        {
          ar.Serialize(ref s->m_bSxfMode);
          SerializeData(ar, &s->m_SenHo1.m_Base);
          SerializeData(ar, &s->m_SenHo2.m_Base);
          SerializeData(ar, &s->m_Ten1.m_Base);
          SerializeData(ar, &s->m_Ten2.m_Base);
          SerializeData(ar, &s->m_TenHo1.m_Base);
          SerializeData(ar, &s->m_TenHo2.m_Base);
        }
        break;
      case KIND_LIST:
        CDataList* l = (CDataList*)p;
        ar.Serialize(ref l->m_nNumber);
        ar.Serialize(ref l->m_bReffered);
        // m_time passes through an int local for the archive call; the unchecked casts keep its
        // bits.
        int time = (int)l->m_time;
        ar.Serialize(ref time);
        l->m_time = (uint)time;
        ar.Serialize(&l->m_strName);
        ar.List(&l->m_DataList);
        break;
    }
  }
}

internal static unsafe partial class Module1
{
  /// <summary>Non-owning wrappers of a native list's items.</summary>
  internal static System.Collections.Generic.List<JwFile.JwwData> WrapList(CObList* list)
  {
    var r = new System.Collections.Generic.List<JwFile.JwwData>(list->m_nCount);
    for (int i = 0; i < list->m_nCount; i++)
      r.Add(JwFile.JwwData.Wrap((CData*)list->m_pItems[i], true));
    return r;
  }

  /// <summary>The image section: a dword count, then per image its name, a dword size and the bytes.</summary>
  internal static void SerializeImages(JwArchive ar, CObList* images)
  {
    // n is the count the archive reports, and it bounds the loop in both directions.
    int n = (int)ar.DWord((uint)images->m_nCount);
    for (int i = 0; i < n; i++)
    {
      // On load, each image is a new zeroed record, appended to images before its fields are read.
      CJwwImage* img = ar.IsStoring ? (CJwwImage*)images->m_pItems[i] : (CJwwImage*)@new((ulong)sizeof(CJwwImage));
      if (!ar.IsStoring)
        ListAdd(images, img);
      ar.Serialize(&img->m_strName);
      int size = (int)ar.DWord((uint)img->m_nSize);
      // When storing, the native buffer is copied into a managed array for the archive; when
      // loading, Bytes gets null and its result is the data read.
      byte[] data = ar.Bytes(ar.IsStoring ? new Span<byte>(img->m_pBuffer, size).ToArray() : null, size);
      if (!ar.IsStoring)
        SetImageData(img, data);
    }
  }

  internal static void SetImageData(CJwwImage* img, byte[] data)
  {
    NativeMemory.Free(img->m_pBuffer);
    // At least one byte is allocated, so an empty image still gets a non-null buffer while m_nSize
    // stays 0.
    img->m_pBuffer = (byte*)NativeMemory.Alloc((nuint)Math.Max(1, data.Length));
    data.CopyTo(new Span<byte>(img->m_pBuffer, data.Length));
    img->m_nSize = data.Length;
  }

  internal static void DeleteImage(CJwwImage* img)
  {
    // Frees the name, the bytes and the record itself.
    FreeString(&img->m_strName);
    NativeMemory.Free(img->m_pBuffer);
    NativeMemory.Free(img);
  }
}
