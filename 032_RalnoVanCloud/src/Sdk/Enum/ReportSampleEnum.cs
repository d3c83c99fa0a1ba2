namespace RalnoVan.Cloud.Sdk.Enum
{
    /// <summary>
    /// The kind of sample a report text block describes; the report builder's text dialog offers the analyzer's
    /// save option only for an analyzer sample.
    /// </summary>
    public enum ReportSampleEnum
    {
        None,
        Analyzer
    }
}
