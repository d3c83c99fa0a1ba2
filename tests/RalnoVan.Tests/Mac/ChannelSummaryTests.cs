extern alias Mac;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Reflection;
using System.Threading;
using AppKit;
using Mac::RalnoVan.Infrastructure.Events;
using Mac::RalnoVan.Inssider.Models;
using Mac::RalnoVan.Inssider.Office.Events;
using Mac::RalnoVan.Inssider.Office.Services;
using Mac::RalnoVan.NetworksPresenter.Mac.Controllers;
using Mac::RalnoVan.WiFi.Interfaces;
using Xunit;

namespace RalnoVan.Tests.Mac
{
	/// <summary>
	/// The Mac channel summary (005 ChannelSummaryViewController) composed with 018's
	/// ChannelDataProvider: the channel picked in the channel table fills its labels, the
	/// spectrum utilization among them; fresh channel data re-reads the provider's selection.
	/// </summary>
	public class ChannelSummaryTests
	{
		[Fact]
		public void TheSelectedChannelsUtilizationAndCountsFillTheSummary()
		{
			var events = new EventAggregator();
			using (var container = new CompositionContainer(new TypeCatalog(typeof(ChannelSummaryViewController), typeof(ChannelDataProvider), typeof(ChannelBandProvider))))
			{
				container.ComposeExportedValue<IEventAggregator>(events);
				var summary = container.GetExportedValue<ChannelSummaryViewController>();
				var provider = container.GetExportedValue<ChannelDataProvider>();
				Assert.NotNull(summary.View); // the summary's view is loaded (its labels made) when it is shown

				var channel = new NetworkChannel(6, 2437f, 2426f, 2448f)
				{
					ItsMaxDbm = -52.4f,
					ItsMaxOverlappingDbm = null,
					ItsOnChannelNetworks = new List<IAccessPoint> { null, null },
					ItsOverlappingNetworks = new List<IAccessPoint>(),
					ItsSpectrumUtilization = 0.25
				};
				provider.SetSelectedChannel(channel);

				Assert.Equal(0.25.ToString("N1") + "%", Label(summary, "_wifiUtilizationLabel"));
				Assert.Equal("2", Label(summary, "_onChannelNetworksLabel"));
				Assert.Equal("-52 dBm", Label(summary, "_onChannelNetworksMaxSignalLabel"));
				Assert.Equal("0", Label(summary, "_overlappingNetworksLabel"));

				// New readings for the selected channel show when the next channel data arrives.
				channel.ItsSpectrumUtilization = 0.4;
				// (The summary takes channel data on the UI thread: it may arrive after Publish returns.)
				events.GetEvent<ChannelDataAvailableEvent>().Publish(new List<NetworkChannel> { channel });
				var until = DateTime.Now.AddSeconds(5);
				while (Label(summary, "_wifiUtilizationLabel") != 0.4.ToString("N1") + "%" && DateTime.Now < until)
				{
					Thread.Sleep(20);
				}
				Assert.Equal(0.4.ToString("N1") + "%", Label(summary, "_wifiUtilizationLabel"));

				// Clearing the selection leaves the last figures standing.
				provider.SetSelectedChannel(null);
				Assert.Equal("2", Label(summary, "_onChannelNetworksLabel"));
			}
		}

		private static string Label(ChannelSummaryViewController summary, string outlet)
		{
			var field = (NSTextField)typeof(ChannelSummaryViewController)
				.GetProperty(outlet, BindingFlags.Instance | BindingFlags.NonPublic)
				.GetValue(summary);
			return field.StringValue;
		}
	}
}
