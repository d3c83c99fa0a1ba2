namespace RalnoVan.Technician.Windows.Enums
{
    /// <summary>
    /// Where a report upload stands.
    /// </summary>
    public enum SendReportStatusEnum
    {
        Unknown,
        UploadingData,
        Uploaded,
        FailedToUpload
    }
}
