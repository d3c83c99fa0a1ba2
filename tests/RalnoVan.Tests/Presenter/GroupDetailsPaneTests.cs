using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Models;
using RalnoVan.Inssider.Office.Services;
using RalnoVan.Inssider.Services;
using RalnoVan.NetworksPresenter.Windows.Services;
using RalnoVan.NetworksPresenter.Windows.ViewModels;
using RalnoVan.Tests.WiFi;
using RalnoVan.Winssider.ViewModels;
using Xunit;

namespace RalnoVan.Tests.Presenter
{
	/// <summary>
	/// The group details pane (066 GroupDetailsSynchronizer, GroupDetailsHeaderViewModel, 096
	/// BaseDashboardViewModel), joined through MEF over the library's Wi-Fi parts: opening a channel's
	/// details shows the pane; the header's close button hides it again.
	/// </summary>
	[Collection(WiFiScanFixture.AdapterCollection)]
	public class GroupDetailsPaneTests
	{
		[Fact]
		public void OpeningAChannelShowsThePaneAndTheHeadersCloseButtonHidesIt()
		{
			using (var fixture = new WiFiScanFixture(new HidingFilter()))
			using (var container = new CompositionContainer(new TypeCatalog(
				typeof(GroupDetailsSynchronizer), typeof(GroupDetailsHeaderViewModel), typeof(BaseDashboardViewModel),
				typeof(SelectedGroupTypeSynchronizer), typeof(OfficeAppFeatureProvider)), fixture.Container))
			{
				var details = container.GetExportedValue<IGroupDetailsSynchronizer>();
				var dashboard = container.GetExportedValue<BaseDashboardViewModel>();
				var header = container.GetExportedValue<GroupDetailsHeaderViewModel>();
				Assert.False(dashboard.ItsNetworkDataGroupSelectedFlag);

				details.Open(new NetworkChannel(6, 2437f, 2426f, 2448f));
				Assert.True(dashboard.ItsNetworkDataGroupSelectedFlag);

				header.ItsCloseCommand.Execute(null);
				Assert.False(dashboard.ItsNetworkDataGroupSelectedFlag);
			}
		}
	}
}
