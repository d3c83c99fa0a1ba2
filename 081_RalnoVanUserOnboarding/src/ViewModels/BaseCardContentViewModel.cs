/*
 * Base for the tour cards. Each card has a title, a description, learn-more text and URL, a sort
 * order, an analytics name and a close-request event. Derived cards set these through protected
 * setters. The analytics name can also be set within the assembly, and the description from
 * anywhere.
 */
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Inssider;
using RalnoVan.Inssider.Office.ABTesting;
using RalnoVan.UnilyticsLogger.Interfaces;
using System;
using System.ComponentModel.Composition;

namespace RalnoVan.UserOnboarding.ViewModels
{
    /// <summary>
    /// used for the App Tour functionality
    /// </summary>
    public class BaseCardContentViewModel : NotificationObject
    {
        /// <summary>
        /// Injected by MEF after construction, so it is still null in the constructors of derived
        /// cards.
        /// </summary>
        [Import]
        internal IUnilyticsLogger unilyticsLogger;

        #region private members
        private EventHandler _basicRequestCloseEvent;
        private string _title;
        private string _description;
        private string _learnMoreTitle;
        private int _sortOrder;
        private string _learnMoreUrl;
        private string _analyticsCardName;
        #endregion

        public string ItsTitle { get; protected set; }

        /// <summary>
        /// Handlers added here are kept by the card until they are removed.
        /// </summary>
        public event EventHandler RequestCloseEvent;

        public string ItsLearnMoreTitle { get; protected set; }
        public string ItsLearnMoreUrl { get; protected set; }
        public int ItsSortOrder { get; protected set; }
        public string ItsAnalyticsCardName { get; protected internal set; }

        public string ItsDescription { get; set; }
    }
}
