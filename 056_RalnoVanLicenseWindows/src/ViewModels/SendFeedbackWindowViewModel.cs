/*
 * Holds the title, body text, send command and registration info for a feedback window. The class
 * is exported through MEF, and changes can be raised through its NotificationObject base.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.Commands;
using RalnoVan.LicenseModule.Models;
namespace RalnoVan.License.Windows.ViewModels
{
    /// <summary>
    /// Export with no contract registers this class under its own type, so an MEF container can
    /// create and inject it.
    /// </summary>
    [Export]
    public class SendFeedbackWindowViewModel : NotificationObject
    {
        private readonly IEventAggregator eventAggregator;
        private string feedbackTitle;
        private string feedbackText;
        private DelegateCommand sendFeedbackCommand;
        private ApplicationRegistrationInfo applicationRegistrationInfo;
        /// <summary>
        /// The private setter lets only this class replace the registration info.
        /// </summary>
        public ApplicationRegistrationInfo ItsApplicationRegistrationInfo { get; private set; }
        public string ItsFeedbackTitle { get; set; }
        public DelegateCommand ItsSendFeedbackCommand { get; set; }
        public string ItsFeedbackText { get; set; }
    }
}
