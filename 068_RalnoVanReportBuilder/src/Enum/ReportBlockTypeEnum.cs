namespace RalnoVan.ReportBuilder.Enum
{
    /// <summary>
    /// Explicit values keep each block type's integer fixed even if members are reordered.
    /// </summary>
    public enum ReportBlockTypeEnum : int
    {
        TitlePageBlock = 0,
        Graph = 1,
        Table = 2,
        Text = 3,
        Image = 4,
        PageBreak = 5,
        Density = 6
    }
}
