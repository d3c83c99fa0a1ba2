using RalnoVan.Technician.Windows.Enums;

namespace RalnoVan.Technician.Windows.Services
{
    /// <summary>
    /// The line shown under the report form for each upload status.
    /// </summary>
    public static class ReportStatusMessageProvider
    {
        public static string GetStatusMessage(SendReportStatusEnum status, string description = null)
        {
            switch (status)
            {
                case SendReportStatusEnum.UploadingData:
                    return "Uploading report...";
                case SendReportStatusEnum.Uploaded:
                    return "Report uploaded.";
                case SendReportStatusEnum.FailedToUpload:
                    return string.IsNullOrEmpty(description) ? "Report upload failed." : "Report upload failed: " + description;
                default:
                    return string.Empty;
            }
        }
    }
}
