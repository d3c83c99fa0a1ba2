using System.Drawing;

namespace RalnoVan.View
{
    /// <summary>
    /// The view's report under the report contract the built views share (ItsReportData, the
    /// snapshot, the user's description), made from its own report names: the snapshot is its
    /// report image, stamped with its report time stamp.
    /// </summary>
    public partial class SpectrumAnalyzerView
    {
        private ReportData _reportData;

        public ReportData ItsReportData
        {
            get
            {
                if (_reportData == null)
                {
                    _reportData = new ReportData();
                    _reportData.ItsReportType = MyReportType();
                    _reportData.ItsDefaultDescription = DefaultReportText;
                }
                return _reportData;
            }
        }

        public Image GetCurrentViewSnapshotForReport(ColorScheme scheme, int width, int height)
        {
            ItsReportData.ItsTimestamp = ReportTimeStamp;
            return GetReportImage(XAxisVisible, scheme, width, height);
        }

        public void UpdateReportDescription(string userDescription)
        {
            ReportText = userDescription;
            ItsReportData.ItsUserDescription = userDescription;
        }
    }
}
