/*
 * Declares a NotificationObject view model exported to MEF under its own type. It imports a usage
 * logger, a settings accessor, the opt-in synchronizer, the event aggregator and the menu loader
 * service, all set before OnImportsSatisfied runs. It holds a score, optional feedback text with a
 * remaining-character count, a millisecond countdown and five commands.
 */
using Chanalyzer.Infrastructure;
using System.ComponentModel.Composition;
using System.Windows.Input;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Inssider.Windows.Properties;
using RalnoVan.LicenseModule;
using RalnoVan.UnilyticsLogger.Services;
using Microsoft.Practices.Prism.Regions;
using RalnoVan.Inssider.Windows.Services.Menu;
using RalnoVan.Inssider.Windows.Services;
using RalnoVan.Inssider.Helpers;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.UnilyticsLogger.Interfaces;
using Microsoft.Win32;

namespace RalnoVan.Inssider.Windows.ViewModels
{
   [Export]
   public partial class NetPromoterScoreViewModel : NotificationObject, IPartImportsSatisfiedNotification
   {
      #region Fields

      [Import]
      internal IUnilyticsLogger _unilyticsLogger;

      [Import]
      internal IAppSettingsAccessor _appSettingsAccessor;

      /// <summary>
      /// The same synchronizer type is also imported by the menu loader service.
      /// </summary>
      [Import]
      internal OptInStateSynchronizer _optInStateSynchronizer;

      [Import]
      internal IEventAggregator _eventAggregator;

      /// <summary>
      /// Importing by concrete type works because the menu loader service exports itself under this
      /// type as well as IMenuLoaderService.
      /// </summary>
      [Import]
      internal NetPromoterScoreMenuLoaderService _netPromoterScoreMenuLoaderService;

      bool _itsShowFeedbackTextFlag;
      int _itsNetPromoterScore;
      string _itsFeedbackText;
      int _itsNumberOfCharactersLeft;

      int _itsSendSurveyTimerMilesecondsLeft;

      ICommand _itsSendFeedbackCommand;
      DelegateCommand _itsSendNetPromoterScoreCommand;
      ICommand _itsCloseCommand;
      ICommand _itsShowNetPromoterScoreViewCommand;
      ICommand _itsIDontKnowYetCommand;

      /// <summary>
      /// These are auto-implemented properties with their own storage, so setting one raises no
      /// change notification by itself.
      /// </summary>
      public bool ItsShowFeedbackTextFlag { get; set; }

      public string ItsFeedbackText { get; set; }

      public DelegateCommand ItsSendFeedbackCommand { get; set; }

      public ICommand ItsCloseCommand { get; set; }

      public ICommand ItsSendNetPromoterScoreCommand { get; set; }

      public ICommand ItsShowNetPromoterScoreViewCommand { get; set; }

      public ICommand ItsIDontKnowYetCommand { get; set; }

      #endregion
   }
}
