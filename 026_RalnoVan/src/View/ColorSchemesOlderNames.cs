namespace RalnoVan.View
{
    /// <summary>
    /// The older name some 026 views read the display scheme by (MyDisplayScheme); it is the scheme
    /// ColorSchemes holds as ItsDisplayScheme.
    /// </summary>
    public static class ColorSchemesOlderNames
    {
        extension(ColorSchemes schemes)
        {
            public ColorScheme MyDisplayScheme => schemes.ItsDisplayScheme;
        }
    }
}
