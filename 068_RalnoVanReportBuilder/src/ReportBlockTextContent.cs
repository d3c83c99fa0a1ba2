using RalnoVan.ReportBuilder.Enum;

namespace RalnoVan.ReportBuilder
{
    public static class ReportBlockTextContent
    {
        /// <summary>
        /// The text a new description block of the given kind starts with: none; the user writes it.
        /// </summary>
        public static string Default(ReportBlockTypeEnum blockType)
        {
            return string.Empty;
        }
    }
}
