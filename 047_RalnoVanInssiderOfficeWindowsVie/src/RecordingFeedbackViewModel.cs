/*
 * Supplies what a feedback window binds to: fixed title and prompt text, plus settable feedback
 * text and a send command.
 */
using RalnoVan.Infrastructure.ViewModels;
using Microsoft.Practices.Prism.Commands;
using System.ComponentModel.Composition;
using RalnoVan.Leanalytics.Interfaces;

namespace RalnoVan.Inssider.Office.Windows.ViewModels
{
	/// <summary>
	/// An Export with no contract name registers the class under its own type, so a MEF container
	/// hands it out by that type.
	/// </summary>
	[Export]
	public class RecordingFeedbackViewModel : NotificationObject
	{
		private readonly ILeanalyticsLogger logger;
		private string feedbackText;
		private DelegateCommand sendFeedbackCommand;

		/// <summary>
		/// These expression-bodied properties have no setter and return the same text on every
		/// read.
		/// </summary>
		public string ItsFeedbackWindowTitle => "We'd like your feedback";
		public string ItsFeedbackLabelText => "Let us know about the surveys you're currently seeing in inSSIDer:";
		public string ItsFeedbackText { get; set; }
		public DelegateCommand ItsSendFeedbackCommand { get; set; }
	}
}
