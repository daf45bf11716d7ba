/*
 * Reads and writes the MFC-style archive byte format that the .jws, .jww and JWW clipboard readers
 * and writers use. One class serves both directions: the loading constructor keeps a byte buffer
 * and a read cursor, and the storing constructor writes into a MemoryStream. The typed Serialize
 * overloads all go through Raw and Bytes. List writes or reads an element count, then hands each
 * element to WriteObject or ReadObject. Those two emit or check class tags and pass each object
 * body to Module1.SerializeData. Class and object indexes are numbered by the shared m_nMapCount,
 * so loading only matches the stored tags if both sides number them in the same order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// An MFC-style archive over bytes: the same Serialize code loads (from a buffer) or stores (into
/// a stream), with CString forms, list counts and the class/object index counter of the format.
/// </summary>
internal sealed unsafe class JwArchive
{
  readonly byte[] m_buf;
  /// <summary>
  /// Read cursor into m_buf; only loading moves it.
  /// </summary>
  int m_pos;
  readonly MemoryStream m_out;
  readonly ProgressHandler m_progress;
  int m_nextProgress;
  /// <summary>Loading: the kind of each class index. Storing: the class index of each kind.</summary>
  readonly Dictionary<uint, int> m_loadClasses = new Dictionary<uint, int>();
  readonly Dictionary<int, uint> m_storeClasses = new Dictionary<int, uint>();
  /// <summary>
  /// Starts at 1. Each newly named class and each object takes the next index.
  /// </summary>
  uint m_nMapCount = 1;

  internal readonly bool IsStoring;
  internal uint Version;

  /// <summary>Loads from data; progress may stop the load by returning false.</summary>
  internal JwArchive(byte[] data, ProgressHandler progress)
  {
    m_buf = data;
    m_progress = progress;
  }

  /// <summary>Stores with the given data version.</summary>
  internal JwArchive(uint version)
  {
    IsStoring = true;
    Version = version;
    m_out = new MemoryStream();
  }

  /// <summary>
  /// Storing only, since m_out is created only by the storing constructor.
  /// </summary>
  internal byte[] ToArray() => m_out.ToArray();

  internal byte[] Bytes(byte[] data, int count)
  {
    if (IsStoring)
    {
      m_out.Write(data, 0, count);
      return data;
    }
    // Refuses a negative count or one running past the buffer, so a truncated file fails here
    // instead of reading out of range.
    if (count < 0 || count > m_buf.Length - m_pos)
      throw new InvalidDataException("Unexpected end of data at byte " + m_pos + ".");
    byte[] r = new byte[count];
    Array.Copy(m_buf, m_pos, r, 0, count);
    m_pos += count;
    return r;
  }

  /// <summary>
  /// Copies the value's bytes in memory order. When loading, Bytes(null, n) supplies the bytes and
  /// the data argument is ignored.
  /// </summary>
  void Raw(void* p, int n)
  {
    if (IsStoring)
      m_out.Write(new ReadOnlySpan<byte>(p, n));
    else
      new ReadOnlySpan<byte>(Bytes(null, n)).CopyTo(new Span<byte>(p, n));
  }

  internal void Serialize(ref byte v) { fixed (byte* p = &v) Raw(p, 1); }
  internal void Serialize(ref ushort v) { fixed (ushort* p = &v) Raw(p, 2); }
  internal void Serialize(ref int v) { fixed (int* p = &v) Raw(p, 4); }
  internal void Serialize(ref uint v) { fixed (uint* p = &v) Raw(p, 4); }
  internal void Serialize(ref double v) { fixed (double* p = &v) Raw(p, 8); }
  internal void Serialize(double* p, int n) { Raw(p, n * 8); }
  internal void Serialize(uint* p, int n) { Raw(p, n * 4); }

  internal ushort Word(ushort v = 0) { Serialize(ref v); return v; }
  internal uint DWord(uint v = 0) { Serialize(ref v); return v; }

  /// <summary>
  /// A CString: a length prefix (byte, 0xFF + word, 0xFF 0xFFFF + dword), after the Unicode marker
  /// 0xFF 0xFFFE when the characters are UTF-16. Written in the form Module1.s_bMBCS chooses.
  /// </summary>
  internal void Serialize(ATL.NativeHandle* h)
  {
    if (IsStoring)
    {
      string s = Module1.GetString(h);
      bool mbcs = Module1.s_bMBCS;
      byte[] b = mbcs ? Module1.ShiftJis.GetBytes(s) : Encoding.Unicode.GetBytes(s);
      if (!mbcs)
      {
        m_out.WriteByte(0xFF);
        Word(0xFFFE);
      }
      // The prefix counts bytes for MBCS but characters for UTF-16. Example: a 300-character
      // Unicode string writes FF FEFF, then FF and the word 300.
      uint n = (uint)(mbcs ? b.Length : s.Length);
      if (n < 0xFF)
        m_out.WriteByte((byte)n);
      else
      {
        m_out.WriteByte(0xFF);
        if (n < 0xFFFE)
          Word((ushort)n);
        else
        {
          Word(0xFFFF);
          DWord(n);
        }
      }
      m_out.Write(b);
      return;
    }
    bool unicode = false;
    uint len = Bytes(null, 1)[0];
    if (len == 0xFF)
    {
      len = Word();
      if (len == 0xFFFE)
      {
        unicode = true;
        len = Bytes(null, 1)[0];
        if (len == 0xFF)
          len = Word();
      }
      if (len == 0xFFFF)
        len = DWord();
    }
    // Caps len so that len * 2 still fits in an int.
    if (len > int.MaxValue / 2)
      throw new InvalidDataException("String length out of range at byte " + m_pos + ".");
    byte[] data = Bytes(null, (int)(unicode ? len * 2 : len));
    Module1.SetString(h, unicode ? Encoding.Unicode.GetString(data) : Module1.ShiftJis.GetString(data));
  }

  /// <summary>The element count of a list: a word, or 0xFFFF and a dword.</summary>
  internal int Count(int n = 0)
  {
    if (IsStoring)
    {
      if (n < 0xFFFF)
        Word((ushort)n);
      else
      {
        Word(0xFFFF);
        DWord((uint)n);
      }
      return n;
    }
    uint c = Word();
    if (c == 0xFFFF)
      c = DWord();
    // Each element takes at least one byte, so a count larger than the bytes left must be corrupt.
    if (c > (uint)(m_buf.Length - m_pos))
      throw new InvalidDataException("List count " + c + " overruns the data at byte " + m_pos + ".");
    return (int)c;
  }

  /// <summary>Reads or writes a list of tagged objects; loading adds them to list.</summary>
  internal void List(CObList* list)
  {
    int n = Count(list->m_nCount);
    if (IsStoring)
    {
      for (int i = 0; i < n; i++)
        WriteObject((CData*)list->m_pItems[i]);
      return;
    }
    for (int i = 0; i < n; i++)
    {
      Module1.ListAdd(list, ReadObject());
      Progress();
    }
  }

  void Progress()
  {
    if (m_progress == null || m_pos < m_nextProgress)
      return;
    // The next callback comes about 1% of the buffer later. Max(1, …) keeps the step positive for
    // buffers under 100 bytes.
    m_nextProgress = m_pos + Math.Max(1, m_buf.Length / 100);
    // Multiplies in long so that m_pos * 100 cannot overflow on large files.
    if (!m_progress((int)(m_pos * 100L / m_buf.Length)))
      throw new OperationCanceledException("Reading was stopped.");
  }

  void WriteObject(CData* p)
  {
    int kind = (int)p->m_nKind;
    if (m_storeClasses.TryGetValue(kind, out uint cls))
      Tag(0x80000000 | cls);
    else
    {
      // First use of this kind: writes 0xFFFF, the Version word, the name length and the ASCII
      // name, then gives the class the next index.
      string name = Module1.s_ClassNames[kind];
      Word(0xFFFF);
      Word((ushort)Version);
      Word((ushort)name.Length);
      Bytes(Encoding.ASCII.GetBytes(name), name.Length);
      m_storeClasses[kind] = m_nMapCount++;
    }
    // The object itself takes an index after its class, which mirrors ReadObject.
    m_nMapCount++;
    Module1.SerializeData(this, p);
  }

  void Tag(uint tag)
  {
    // A small tag folds into one word: class index 3 with bit 31 becomes 0x8003. Anything larger
    // goes out as the escape word 0x7FFF plus a dword.
    if ((tag & 0x7FFFFFFF) < 0x7FFF)
      Word((ushort)((tag >> 16) | (tag & 0x7FFF)));
    else
    {
      Word(0x7FFF);
      DWord(tag);
    }
  }

  CData* ReadObject()
  {
    int at = m_pos;
    uint tag = Word();
    int kind;
    if (tag == 0xFFFF)
    {
      // The version word stored after 0xFFFF is read and ignored.
      Word();
      int len = Word();
      string name = Encoding.ASCII.GetString(Bytes(null, len));
      kind = Array.IndexOf(Module1.s_ClassNames, name);
      // IndexOf returns -1 for an unknown name. Kind 0 is rejected as well.
      if (kind <= 0)
        throw new InvalidDataException("Unknown class '" + name + "' at byte " + at + ".");
      m_loadClasses[m_nMapCount++] = kind;
    }
    else
    {
      if (tag == 0x7FFF)
        tag = DWord();
      else if ((tag & 0x8000) != 0)
        tag = 0x80000000 | (tag & 0x7FFF);
      // Only class tags for classes already registered here are accepted. A tag without bit 31
      // fails.
      if ((tag & 0x80000000) == 0 || !m_loadClasses.TryGetValue(tag & 0x7FFFFFFF, out kind))
        throw new InvalidDataException("Bad object tag at byte " + at + ".");
    }
    m_nMapCount++;
    CData* p = Module1.NewData(kind);
    try
    {
      Module1.SerializeData(this, p);
    }
    catch
    {
      // Frees the half-read object so that a failed load does not leak it.
      Module1.DeleteData(p);
      throw;
    }
    return p;
  }
}
