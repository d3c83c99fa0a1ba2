extern alias Mac;
using System;
using System.ComponentModel.Composition;
using System.Threading;
using AppKit;
using Foundation;
using Mac::RalnoVan.Infrastructure.Events;
using Mac::RalnoVan.Inssider.Mac.Services;
using Mac::RalnoVan.InssiderPlus.Mac.Menu;
using Mac::RalnoVan.NetworksPresenter.Mac.ViewModels;
using Mac::RalnoVan.Provisioning.Models;
using Mac::RalnoVan.WiFi.Core.Events;
using Mac::RalnoVan.WiFi.Interfaces;
using Xunit;

namespace RalnoVan.Tests.Mac
{
	/// <summary>
	/// The Plus program's Clear Data menu item (023 ClearDataMenuLoader binds 042's ClearDataMenuViewModel to it
	/// through 021's MenuItemBinder) in the container of the program's signed-in start (its MacAppBootstrapper,
	/// made for the user as AuthenticatedUser; behind the sign-in), over a store fed with scanned networks that
	/// fill the group table (005 GroupTableViewModel, through 083's NetworkDataProvider).
	/// </summary>
	[Collection(MacPrograms.Collection)]
	public class ClearDataMenuTests
	{
		[Fact]
		public void PickingClearDataEmptiesTheAccessPointStoreAndTheGroupTableAndAsksTheRestToClear()
		{
			// The container does not depend on who signed in.
			using (var plus = MacPrograms.Start("RalnoVan.InssiderPlus.Mac", "RalnoVan.InssiderPlus.Mac.AuthenticatedUser",
				MacPrograms.Folder("RalnoVan.InssiderPlus.Mac"), new User()))
			{
				var parts = new Parts();
				plus.Satisfy(parts);
				var updated = new ManualResetEventSlim();
				parts.Table.DataSourceUpdatedEvent += (s, e) => updated.Set();
				MacPrograms.Publish(parts.Events, DateTime.Now,
					MacPrograms.Raw("00:11:22:33:44:50", "Office", 6), MacPrograms.Raw("00:11:22:33:44:60", "Guest", 1));
				Assert.Equal(2, parts.AccessPoints.GetNetworkDataCollection().Count);
				Assert.True(updated.Wait(TimeSpan.FromSeconds(10)));
				Assert.Equal(2, (int)parts.Table.GetRowCount(null));
				updated.Reset();
				int requests = 0;
				parts.Events.GetEvent<ClearAllDataRequestEvent>().Subscribe(e => requests++, ThreadOption.PublisherThread, true);
				var menu = new NSMenu("Edit");
				parts.Loader.Load(menu);

				NSMenuItem item = menu.ItemWithTitle("Clear Data");
				Assert.True(item.Enabled);
				item.PerformActivate();

				Assert.Empty(parts.AccessPoints.GetNetworkDataCollection());
				Assert.Equal(1, requests);
				// The table empties without waiting for another scan.
				Assert.True(updated.Wait(TimeSpan.FromSeconds(10)));
				Assert.Equal(0, (int)parts.Table.GetRowCount(null));
				parts.Loader.Dispose();
				NSBundle.SetMainBundlePath(null);
			}
		}

		private sealed class Parts
		{
			[Import] public ClearDataMenuLoader Loader;
			[Import] public IAccessPointStore AccessPoints;
			[Import] public IEventAggregator Events;
			[Import] public GroupTableViewModel Table;
		}
	}
}
