/*
 * Carries a report's size, which only code inside this class can assign.
 */
using System.Windows;

namespace RalnoVan.ReportBuilder.Models
{
	public class ReportParameters
	{
		#region Private Data

		private Size size;

		#endregion

		#region Public Data

		public Size ItsSize { get; private set; }

		#endregion
	}
}
