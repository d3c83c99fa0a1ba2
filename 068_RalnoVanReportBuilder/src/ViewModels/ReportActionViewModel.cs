/*
 * View model for report actions, built on Prism's NotificationObject for change notification, and
 * exposing a clipboard-copy command for views to bind.
 */
using System.Windows.Input;
using Microsoft.Practices.Prism.ViewModel;
using RalnoVan.Infrastructure.Events;
using RalnoVan.ReportBuilder.Models;

namespace RalnoVan.ReportBuilder.ViewModels
{
	public class ReportActionViewModel : NotificationObject
	{
		#region Private Data
		readonly object reportLock = new object();
		readonly IEventAggregator itsEventAggregator;
		readonly IReportDelegate itsDelegate;
		readonly string itsReportBase64;

		ICommand copyToClipboardCommand;
		
		#endregion
		
		#region Properties
		
		/// <summary>
		/// The private setter means only this class can assign the command.
		/// </summary>
		public ICommand ItsCopyToClipboardCommand { get; private set; }

		#endregion
	}
}
