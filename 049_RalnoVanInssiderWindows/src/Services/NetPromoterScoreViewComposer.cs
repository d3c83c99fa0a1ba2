/*
 * Declares a MEF part exported under its own type and as IAppDataCollector. It imports the Prism
 * region manager, a view, a view model and the event aggregator, which composition sets before
 * calling OnImportsSatisfied. The view and view model types come from the using aliases, not from
 * the Windows.Views and Windows.ViewModels namespaces.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Windows.Views;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Windows.ViewModels;
using RalnoVan.Inssider.Interfaces;
using NetPromoterScoreView = RalnoVan.View.NetPromoterScoreView;
using NetPromoterScoreViewModel = RalnoVan.ViewModel.NetPromoterScoreViewModel;

namespace RalnoVan.Inssider.Windows.Services
{
   [Export]
   [Export(typeof(IAppDataCollector))]
   public partial class NetPromoterScoreViewComposer : IAppDataCollector, IPartImportsSatisfiedNotification
   {
      #region Fields

#pragma warning disable 169
#pragma warning disable 649
      /// <summary>
      /// Warnings 169 and 649 are suppressed around these imports because MEF assigns them by
      /// reflection, which the compiler cannot see.
      /// </summary>
      [Import]
      protected Microsoft.Practices.Prism.Regions.IRegionManager _regionManager;
      /// <summary>
      /// The alias wins over the imported namespace, so this is RalnoVan.View.NetPromoterScoreView.
      /// </summary>
      [Import]
      private NetPromoterScoreView _netPromoterScoreView;

      [Import]
      private NetPromoterScoreViewModel _netPromoterScoreViewModel;

      [Import]
      private IEventAggregator _eventAggregator;
#pragma warning restore 649
#pragma warning restore 169

      int _netPromoterScoreNumberToShow;

      #endregion // Fields
   }
}
