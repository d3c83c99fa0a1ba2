/*
 * Holds the send-feedback dialog's state as auto-properties, plus a send command built once in the
 * constructor. Running the command reads ItsFeedbackText at that moment, queues it on the
 * analytics session, and then clears it.
 */
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Winssider.Services;
using RalnoVan.Winssider.Helpers;
using System.Windows.Input;
using Microsoft.VisualBasic;
using System.Windows.Controls;

using System.ComponentModel.Composition;
using RalnoVan.Leanalytics;
using RalnoVan.Infrastructure;
using RalnoVan.Leanalytics.Interfaces;
using RalnoVan.Leanalytics.DataPoints;
using RalnoVan.Inssider.Services;


namespace RalnoVan.Winssider.ViewModels
{
	/// <summary>
	/// Exported to MEF; the feedback menu loader imports it lazily.
	/// </summary>
	[Export]
	public class SendFeedbackWindowViewModel : NotificationObject
	{
		#region Fields
		/// <summary>
		/// Fetched once per instance; if the logger or its session is null, the send command skips
		/// queuing but still clears the text.
		/// </summary>
		private readonly ILeanalyticsLogger _leanalyticsLogger = Log.GetLeanalyticsLogger();

		private bool _itsPositiveFeedbackFlag;
		private string _itsFeedbackLabelText;
		private string _itsFeedbackText;
		private string _itsFeedbackWindowTitle;
		private ICommand _itsSendFeedbackCommand;
		#endregion Fields

		/// <summary>
		/// Sending hands the typed text to the analytics session under the licence service's feedback key
		/// (<see cref="LeanalyticsStrings.LICENSE_FEEDBACK"/>) and empties the box.
		/// </summary>
		public SendFeedbackWindowViewModel()
		{
			ItsSendFeedbackCommand = new DelegateCommand(() =>
			{
				// An empty or null text is queued as is, with no check before sending.
				_leanalyticsLogger?.ItsSession?.QueueDataPoint(new StringDataPoint { ItsKey = LeanalyticsStrings.LICENSE_FEEDBACK, ItsValue = ItsFeedbackText });
				// This runs after the data point has taken the value, so clearing does not change
				// what was queued.
				ItsFeedbackText = string.Empty;
			});
		}

		#region Properties

		public bool ItsPositiveFeedbackFlag
		{
			get;
			set;
		}

		public string ItsFeedbackLabelText
		{
			get;
			set;
		}

		public string ItsFeedbackText
		{
			get;
			set;
		}

		public string ItsFeedbackWindowTitle
		{
			get;
			set;
		}

		public ICommand ItsSendFeedbackCommand
		{
			get;
			set;
		}

		#endregion Properties
	}
}
