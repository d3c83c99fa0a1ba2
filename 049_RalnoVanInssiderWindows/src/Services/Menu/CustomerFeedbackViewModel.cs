/*
 * A MEF-exported view model for the customer feedback dialog. It carries a metrics opt-in flag and
 * resolves the anonymous data privacy link from the localized string resources.
 */
using Chanalyzer.Infrastructure;
using System.ComponentModel.Composition;
using RalnoVan.Inssider.Services;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Inssider.Windows.ViewModels;
using RalnoVan.Inssider.Windows.Views;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Inssider.Events;
using RalnoVan.UnilyticsLogger.Services;
using WPFLocalizeExtension.Engine;
using RalnoVan.UnilyticsLogger;

namespace RalnoVan.Inssider.Windows.Services.Menu
{
    [Export]
    public class CustomerFeedbackViewModel : NotificationObject
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly OptInStateSynchronizer _menuSynchronizer;
        private bool _itsSendDataFlag;

        public bool ItsCollectMetricsFlag { get; set; }

        public string ItsAnonymousPrivacyUrl
        {
            get
            {
                // The lookup uses LocalizeDictionary's current culture, so the link follows the UI
                // language. A resource that is not a string comes back as null through the as
                // cast.
                var anonymousPrivacyUrl = LocalizeDictionary.Instance.GetLocalizedObject(
                    @"/Localization/Strings/StringsRM.xaml;component/StringsRM.xaml",
                    "CustomerFeedback",
                    "AnonymousDataPrivacyUrl",
                    LocalizeDictionary.Instance.Culture) as string;
                return anonymousPrivacyUrl;
            }
        }
    }
}
