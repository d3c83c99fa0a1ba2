/*
 * Builds the Office-specific parts of the main window. It subscribes to group type selection
 * before running the base composition. It adds a density illustrator to each of the 2.4 and 5 GHz
 * views. It then switches the footer region and filter controls according to the selected group
 * type. The imported view controllers and the two named density processors are the state shared
 * across these steps.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Services;
using RalnoVan.Inssider.Models;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiSpy.Services;
using RalnoVan.NetworksPresenter.Mac.UI;
using RalnoVan.NetworksPresenter.Mac.Services;
using RalnoVan.NetworksPresenter.Office.Mac.UI;
using RalnoVan.Inssider.Events;
using RalnoVan.NetworksPresenter.Office.Mac.Views;
using RalnoVan.Inssider.Mac.Services;
using Inssider.Filters.Mac.Controllers;
using DensityDataIllustrator = RalnoVan.NetworksPresenter.Office.Mac.UI.DensityDataIllustrator;

namespace Macssider
{
    [Export]
    public class OfficeUIComposer : BaseUIComposer
    {
        /// <summary>
        /// Named imports matching the exports in AppBootstrapper.ConfigureContainer; composition
        /// fails if no export of that name exists.
        /// </summary>
        [Import("TwoGhzDensityProcessor")] private DensityDataProcessor _twoGhzDensityProcessor;
        [Import("FiveGhzDensityProcessor")] private DensityDataProcessor _fiveGhzDensityProcessor;
        [Import] private DataOverTimeViewController _dataOverTimeViewController;
        [Import] private UtilizationViewController _utilizationViewController;
        [Import] protected FilterTabsViewController _filterTabsViewController;
        [Import] protected FilterSelectorsViewController _filterSelectorsViewController;

        public override void Compose()
        {
            // Subscribing first means any selection event published during base.Compose reaches
            // the handler.
            SubscribeToEvents();
            base.Compose();
        }

        private void SubscribeToEvents()
        {
            _eventAggregator.GetEvent<GroupTypeSelectedEvent>().Subscribe(OnGroupTypeSelected);
        }

        protected override void SetUpAppSpecificViews()
        {
            _mainWindowController.ItsGroupSelectorRegionWidthConstraint.Constant = 212;

            // Each illustrator pairs one band's processor with the same band value and is added to
            // that band's view.
            DensityDataIllustrator twoGhzIllustrator = new DensityDataIllustrator(_twoGhzDensityProcessor, ChannelBand.TwoGhz, 1, FontDictionaryProvider.FontDictionaryProviderInstance());
            _twoGhzViewController.View.AddIllustrator(twoGhzIllustrator);
            DensityDataIllustrator fiveGhzIllustrator = new DensityDataIllustrator(_fiveGhzDensityProcessor, ChannelBand.FiveGhz, 1, FontDictionaryProvider.FontDictionaryProviderInstance());
            _fiveGhzViewController.View.AddIllustrator(fiveGhzIllustrator);

			// Applies the current selection once, so the footer and filters match it before any
			// selection event arrives.
			OnGroupTypeSelected(_selectedGroupTypeSynchronizer.ItsSelectedGroupType);
        }

        /// <summary>
        /// Event handler; it unwraps the selection info and runs the same logic as the startup
        /// call.
        /// </summary>
        private void OnGroupTypeSelected(GroupTypeSelectionInfo selection)
        {
            OnGroupTypeSelected(selection.ItsGroupType);
        }

        private void OnGroupTypeSelected(GroupType selectedType)
        {
			// Samples hides the filter tabs and selectors, shows the utilization footer and
			// returns early. Other types show the tabs only when there are tabs; otherwise the
			// container stays as it was. For example, going from Samples to a type with no tabs
			// leaves the tabs hidden.
			switch (selectedType)
            {
                case GroupType.Samples:
                    _mainWindowController.HideFilterTabsContainer();
                    _filterSelectorsViewController.View.Hidden = true;
                    _regionManager.SetupViewWithReplacement("DetailsFooterRegion", _utilizationViewController.View, null);
                    return;
                default:
                    if(_filterTabsViewController.HasTabsToShow() == true)
                    {
                        _mainWindowController.ShowFilterTabsContainer();
                    }
                    break;
            }

            // Shared tail for every type except Samples: the selectors are shown again and the
            // data-over-time view replaces the footer.
            _filterSelectorsViewController.View.Hidden = false;
			_regionManager.SetupViewWithReplacement("DetailsFooterRegion", _dataOverTimeViewController.View, null);
        }
	}
}
