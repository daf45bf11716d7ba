using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// The .jws figure file and the JWW clipboard data: their headers. Both go on with the data list
/// and the block definitions exactly as a .jww.
/// </summary>
internal static unsafe partial class Module1
{
  /// <summary>"JwsData." padded with dots to a 200-byte block.</summary>
  static readonly byte[] s_JwsSignature = Encoding.ASCII.GetBytes("JwsData.".PadRight(200, '.'));

  /// <summary>The header owns nothing, so its teardown has nothing to free.</summary>
  internal static void DestructJwsHeader(CJwsHeader* p) { }
  internal static void DestructJwwClipHeader(CJwwClipHeader* p) { }

  /// <summary>The values of a new figure: version 600, scales 1, the constants every file holds.</summary>
  internal static CJwsHeader* ConstructJwsHeader(CJwsHeader* p)
  {
    p->m_nVersion = 600;
    for (int i = 0; i < 16; i++)
      p->m_adScale[i] = 1.0;
    for (int i = 0; i < 6; i++)
    {
      p->m_anDummy[i] = (uint)(i + 1);
      p->m_adDummy[i] = i + 1;
    }
    return p;
  }

  internal static CJwwClipHeader* ConstructJwwClipHeader(CJwwClipHeader* p)
  {
    for (int i = 0; i < 16; i++)
      p->m_adScale[i] = 1.0;
    return p;
  }

  /// <summary>The 200-byte signature block, the version, reference point, scales, constants and rectangle.</summary>
  internal static void SerializeJwsHeader(JwArchive ar, CJwsHeader* p)
  {
    byte[] sig = ar.Bytes(s_JwsSignature, 200);
    if (!sig.AsSpan(0, 8).SequenceEqual(s_JwsSignature.AsSpan(0, 8)))
      throw new InvalidDataException("Not a .jws file.");
    SerializeVersion(ar, ref p->m_nVersion);
    ar.Serialize(&p->m_DPGenten_x, 2);
    ar.Serialize(p->m_adScale, 16);
    ar.Serialize(p->m_anDummy, 6);
    ar.Serialize(p->m_adDummy, 6);
    ar.Serialize(&p->m_dMinX, 4);
  }

  /// <summary>Assumed layout (unconfirmed): the version (Module1.s_nClipVersion), reference point and scales.</summary>
  internal static void SerializeJwwClipHeader(JwArchive ar, CJwwClipHeader* p)
  {
    uint version = (uint)s_nClipVersion;
    SerializeVersion(ar, ref version);
    s_nClipVersion = (int)version;
    ar.Serialize(&p->m_DPGenten_x, 2);
    ar.Serialize(p->m_adScale, 16);
  }

  /// <summary>The data version, which also sets the archive's; below 230 is no JWW data, above 700 is unknown.</summary>
  internal static void SerializeVersion(JwArchive ar, ref uint version)
  {
    ar.Serialize(ref version);
    if (version < 230)
      throw new InvalidDataException("Data version " + version + " is no JWW data version.");
    if (version > 700)
      throw new NotSupportedException("Data version " + version + " is newer than 700.");
    ar.Version = version;
  }

  /// <summary>Stores the records of the wrappers as one list; the wrappers keep their records.</summary>
  internal static void StoreList(JwArchive ar, IEnumerable<JwFile.JwwData> items)
  {
    CObList list = default;
    try
    {
      foreach (JwFile.JwwData d in items)
        ListAdd(&list, d.m_pData);
      ar.List(&list);
    }
    finally
    {
      ListFree(&list, false);
    }
  }
}
