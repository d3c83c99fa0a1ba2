/*
 * The feedback card. It holds a helpful or unhelpful choice, button colours taken from the
 * resources, header and feedback text, and commands to mark helpful or unhelpful, to send and to
 * close. It is exported both as a card and under its own type.
 */
using RalnoVan.Inssider;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Models;
using RalnoVan.Inssider.Office.ABTesting;
using RalnoVan.UnilyticsLogger.Interfaces;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Input;
using Res = RalnoVan.UserOnboarding.Properties.Resources;

namespace RalnoVan.UserOnboarding.ViewModels
{
    [Export(typeof(BaseCardContentViewModel))]
    [Export(typeof(FeedbackCardViewModel))]
    class FeedbackCardViewModel : BaseCardContentViewModel
    {
        #region privates
        private bool _helpfulFlag                     = false;
        /// <summary>
        /// Starting colours come from the string resources. The helpful button begins in its
        /// hovered colour and the unhelpful one in its default colour.
        /// </summary>
        private string _helpfulButtonColor            = Res.HelpfulButtonHoveredColor;
        private string _unhelpfulButtonColor          = Res.UnhelpfulButtonDefaultColor;
        private string _contentHeaderText;

        private ICommand _helpfulityHelpfulCommand;

        private ICommand _helpfulityUnhelpfulCommand;
        private DelegateCommand _sendCommand;
        private ICommand _helpfulityCloseCommand;

        #endregion

        #region ItsProps

        public ICommand ItsHelpfulCommand { get; set; }

        public ICommand ItsUnHelpfulCommand { get; set; }

        /// <summary>
        /// Typed as DelegateCommand rather than ICommand, so callers can use that type's own
        /// members.
        /// </summary>
        public DelegateCommand ItsSendCommand { get; set; }

        public ICommand ItsCloseCommand { get; set; }
        
        public bool ItsShowFirstContentFlag { get; set; }

        public string ItsContentHeader
        {
            get;
            set;
        }

        public string ItsFeedbackText
        {
            get;
            set;
        }

        #endregion
    }
}
