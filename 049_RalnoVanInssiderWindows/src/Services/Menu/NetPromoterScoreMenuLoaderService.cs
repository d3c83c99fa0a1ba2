/*
 * Declares a MEF part exported both as IMenuLoaderService and under its own concrete type, so
 * consumers can import it either way. Composition fills its menu service, event aggregator and
 * opt-in synchronizer imports before it calls OnImportsSatisfied, which
 * IPartImportsSatisfiedNotification requires.
 */
using Chanalyzer.Infrastructure;
using System.ComponentModel.Composition;
using System.Windows;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.ViewModels;
using RalnoVan.UnilyticsLogger.Services;

namespace RalnoVan.Inssider.Windows.Services.Menu
{
   [Export(typeof(IMenuLoaderService))]
   [Export(typeof(NetPromoterScoreMenuLoaderService))]
   public partial class NetPromoterScoreMenuLoaderService : IMenuLoaderService, IPartImportsSatisfiedNotification
   {
      #region Fields

      [Import]
      internal IMenuService _menuService;

      [Import]
      internal IEventAggregator _eventAggregator;

      [Import]
      internal OptInStateSynchronizer _optInStateSynchronizer;

      protected MGMenuItem _sendFeedbackMenuItem;

      /// <summary>
      /// Expression-bodied, so every read returns 2 and nothing can change it.
      /// </summary>
      public int ItsTopLevelPreferredPosition => 2;

      /// <summary>
      /// Read-only view of the protected field, which is null until something assigns it.
      /// </summary>
      public MGMenuItem ItsSendFeedbackMenuItem => _sendFeedbackMenuItem;

      #endregion
   }
}
