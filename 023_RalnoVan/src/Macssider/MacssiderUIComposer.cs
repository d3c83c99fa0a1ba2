/*
 * Composes this app's extra view by putting the imported data-over-time controller's view into
 * DetailsFooterRegion.
 */
using RalnoVan.Inssider.Mac.Services;
using System.ComponentModel.Composition;
using RalnoVan.NetworksPresenter.Mac.UI;
using AppKit;

namespace Macssider
{
    [Export]
    public class MacssiderUIComposer : BaseUIComposer
    {
        [Import]
        private DataOverTimeViewController _dataOverTimeViewController;

        protected override void SetUpAppSpecificViews()
        {
            // The imported field must already be set when this runs, or reading View throws.
            _regionManager.SetupViewWithReplacement("DetailsFooterRegion", _dataOverTimeViewController.View, null, NSLayoutAttribute.NoAttribute );
        }
    }
}
