using System;
using System.Linq;
using System.Threading;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Services;
using RalnoVan.NetworksPresenter.Windows.ViewModels;
using RalnoVan.Tests.WiFi;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.Winssider.Services.Menu;
using RalnoVan.Winssider.ViewModels;
using Xunit;

namespace RalnoVan.Tests.Programs
{
	/// <summary>
	/// Winssider's main screen behind its licence gate, in the edition's own container (WinssiderLicenceGateTests'
	/// EditionStart): the view models its composer's views bind, made by that container (the views and the composer
	/// are WPF and are not made here), over the access point store the start composes.
	/// </summary>
	[Collection("Program start")]
	public class WinssiderScreenTests
	{
		private readonly WinssiderLicenceGateTests.EditionStart start = WinssiderJobsTests.Start(false);

		/// <summary>
		/// The view models follow the data on the UI thread; with no context to post to, as here, on the publishing thread.
		/// </summary>
		internal static void OnThisThread(Action test)
		{
			SynchronizationContext context = SynchronizationContext.Current;
			SynchronizationContext.SetSynchronizationContext(null);
			try
			{
				test();
			}
			finally
			{
				SynchronizationContext.SetSynchronizationContext(context);
			}
		}

		[Fact]
		public void AGroupingButtonRegroupsClosesTheDetailsAndTheViewMenuFollows() => OnThisThread(() =>
		{
			// The composer loads the View menu's grouping items with its views.
			start.Exported<BaseRadioGroupsMenuLoaderService>().Load();
			MGMenuItem viewMenu = start.Exported<IMenuService>().ItsMenuFactory.ViewMenuItem;
			var dashboard = start.Exported<BaseDashboardViewModel>();
			dashboard.ItsNetworkDataGroupSelectedFlag = true;

			start.Exported<GroupTypeSelectorViewModel>().ItsGroupTypeSelectedCommand.Execute(GroupType.Radio);

			Assert.Equal(GroupType.Radio, start.Exported<ISelectedGroupTypeSynchronizer>().ItsSelectedGroupType);
			Assert.True(viewMenu.ItsChildren.Single(item => item.ItsDisplayText == "Group by _Radio").ItsCheckedFlag);
			Assert.False(viewMenu.ItsChildren.Single(item => item.ItsDisplayText == "Group by _Network").ItsCheckedFlag);
			Assert.False(dashboard.ItsNetworkDataGroupSelectedFlag);
		});

		[Fact]
		public void APickedRadioOpensItsDetailsWithItsTitleAndSummary() => OnThisThread(() =>
		{
			var provider = start.Exported<INetworkDataProvider>();
			var header = start.Exported<GroupDetailsHeaderViewModel>();
			var summary = start.Exported<GroupSummaryViewModel>();
			var dashboard = start.Exported<BaseDashboardViewModel>();
			WiFiScanRulesTests.Publish(start.ItsEventAggregator, DateTime.Now,
				WiFiScanRulesTests.Raw("00:11:22:33:44:50", "Office", 6), WiFiScanRulesTests.Raw("00:11:22:33:44:60", "Guest", 1));
			INetworkDataGroup radio = provider.GetAllRadioGroups().Single(group => group.ItsChannelList.Contains(6));

			// What the group table does with a picked row.
			provider.SetSelectedGroup(radio);
			start.Exported<IGroupDetailsSynchronizer>().Open(radio);

			Assert.True(dashboard.ItsNetworkDataGroupSelectedFlag);
			Assert.Equal(radio.ItsMaskedIdentifier, header.ItsTitle);
			Assert.Equal(6u, summary.ItsSummaryInfo.ItsChannel);

			header.ItsCloseCommand.Execute(null);
			Assert.False(dashboard.ItsNetworkDataGroupSelectedFlag);
		});
	}
}
