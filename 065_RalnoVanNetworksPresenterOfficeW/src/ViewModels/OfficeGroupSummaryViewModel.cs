using System.ComponentModel.Composition;
using RalnoVan.NetworksPresenter.Windows.ViewModels;

namespace RalnoVan.NetworksPresenter.Office.Windows.ViewModels
{
    /// <summary>
    /// The Office program's group summary (imported by its UI composer): the Windows
    /// GroupSummaryViewModel under the Office name, as the other Office group view models are.
    /// </summary>
    [Export]
    public class OfficeGroupSummaryViewModel : GroupSummaryViewModel
    {
        [ImportingConstructor]
        public OfficeGroupSummaryViewModel(Infrastructure.Events.IEventAggregator eventAggregator, WiFi.Services.NetworkDataProvider networkDataProvider,
            WiFi.Services.ChannelRecommender channelRecommender, Infrastructure.Interfaces.IAppSettingsAccessor appSettings)
            : base(eventAggregator, networkDataProvider, channelRecommender, appSettings)
        {
        }
    }
}
