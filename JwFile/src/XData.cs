using System.Runtime.InteropServices;
/// <summary>
/// One record of a .jwc or .jwk file in native memory: the file's fields as stored (drawing units,
/// 16.16 fixed-point degrees), the record's string, and the factors that turn it into JWW paper
/// millimetres (Module1.JwcToJww).
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct XData
{
  /// <summary>Module1.KIND_SEN, KIND_ENKO, KIND_TEN or KIND_MOJI.</summary>
  internal int m_nKind;
  /// <summary>Line type (lines, arcs) or text type 1-10 (texts).</summary>
  internal byte m_nSenShu;
  /// <summary>Pen; for a text the pen of its text type.</summary>
  internal byte m_nPen;
  /// <summary>Packed layer: group × 16 + layer.</summary>
  internal byte m_nLayer;
  /// <summary>1 for a temporary point, made from the drawing header's arrays.</summary>
  internal byte m_bKariten;
  /// <summary>Line, text: start and end. Arc: centre, radius in m_end_x. Point: position.</summary>
  internal float m_start_x;
  internal float m_start_y;
  internal float m_end_x;
  internal float m_end_y;
  /// <summary>Arc: flatness × 10000; start, end and tilt angles in 16.16 fixed-point degrees.</summary>
  internal ushort m_nHenpei;
  internal int m_nKaishiKaku;
  internal int m_nShuryoKaku;
  internal int m_nKatamukiKaku;
  /// <summary>JWW paper mm = stored value × m_dUnit + m_dOrg (per axis).</summary>
  internal double m_dUnit;
  internal double m_dOrgX;
  internal double m_dOrgY;
  /// <summary>Text: width, height and spacing of its text type, paper mm.</summary>
  internal double m_dSizeX;
  internal double m_dSizeY;
  internal double m_dKankaku;
  internal ATL.NativeHandle m_string;
}
