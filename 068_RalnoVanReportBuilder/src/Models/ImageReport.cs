/*
 * Wraps a bitmap as a report for the IReport contract.
 */
using System.Windows.Media.Imaging;

namespace RalnoVan.ReportBuilder.Models
{
	public class ImageReport : IReport
	{
		#region Private Data
		
		private BitmapSource image;
		
		#endregion
		
		#region Properties

		public BitmapSource ItsImage { get; set; }

		public ReportType ItsReportType
		{
			// The report kind is fixed; it never varies per instance.
			get { return ReportType.IMAGE; }
		}

		#endregion
	}
}
