namespace JwFile
{
    // JWC/JWK records as JWW items of their own (Module1.JwcToJww): coordinates in JWW paper mm,
    // JwcOffset (230) added on X and Y for .jwc drawings; the layer byte split into group and layer.
    public partial class JwwSen
    {
        unsafe public JwwSen(JwcSen org) : this((CDataSen*)Module1.JwcToJww(org.m_pData), false) { }
    }

    public partial class JwwEnko
    {
        unsafe public JwwEnko(JwcEnko org) : this((CDataEnko*)Module1.JwcToJww(org.m_pData), false) { }
    }

    public partial class JwwTen
    {
        unsafe public JwwTen(JwcTen org) : this((CDataTen*)Module1.JwcToJww(org.m_pData), false) { }
    }

    /// <summary>
    /// Sizes, spacing and pen come from the drawing's presets for the text type; the angle from the
    /// baseline; the font is JwcMoji.FontName.
    /// </summary>
    public partial class JwwMoji
    {
        unsafe public JwwMoji(JwcMoji org) : this((CDataMoji*)Module1.JwcToJww(org.m_pData), false) { }
    }
}
