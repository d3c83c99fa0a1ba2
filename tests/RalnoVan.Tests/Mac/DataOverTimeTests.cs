extern alias Mac;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using AppKit;
using CoreGraphics;
using CoreWlan;
using Foundation;
using Mac::Macssider;
using Mac::RalnoVan.Inssider.Mac.Services;
using Mac::RalnoVan.NetworksPresenter.Mac.UI;
using Mac::RalnoVan.WiFi.Services;
using Xunit;

namespace RalnoVan.Tests.Mac
{
	/// <summary>
	/// The data-over-time graph (005 DataOverTimeView, fed by DataOverTimeViewController at each batch) in Macssider's
	/// container, scanning a BSS file through the CoreWLAN stand-in with Radio grouping and a radio picked in the group
	/// table. The view's DrawRect, run as composed, draws the radio lines
	/// (RadioLinesOverTimeIllustrator) into the stand-in's drawing context, which keeps each line's path.
	/// </summary>
	[Collection(MacPrograms.Collection)]
	public class DataOverTimeTests : IDisposable
	{
		private readonly NSMenu _menuBar = NSApplication.SharedApplication.MainMenu;
		private BaseBootstrapper _program;

		public void Dispose()
		{
			_program?.Dispose();
			NSApplication.SharedApplication.MainMenu = _menuBar;
			NSBundle.SetMainBundlePath(null);
		}

		[Fact]
		public void ThePickedRadiosGraphGetsItsLineAndItsSameChannelAndOverlappingNeighboursLines()
		{
			string bss = Path.GetTempFileName();
			File.WriteAllText(bss, "00:11:22:33:44:50\tLighthouse\t-47\t90\t2437000\tHt\tInfrastructure\tRSNA_PSK\tCCMP\n" +
				"00:11:22:33:44:60\tPier-Cafe\t-82\t30\t2437000\tHt\tInfrastructure\tIEEE80211_Open\tNone\n" +
				"00:11:22:33:44:70\tQuay-Lab\t-84\t30\t2427000\tHt\tInfrastructure\tIEEE80211_Open\tNone\n" +
				"a0:b1:c2:d3:e4:f0\tBoathouse5\t-60\t70\t5180000\tVht\tInfrastructure\tIEEE80211_Open\tNone\n");
			var en0 = new CWInterface("en0") { BssFile = bss };
			CWWiFiClient.Attach(en0);
			try
			{
				_program = MacPrograms.Start("Macssider", "AppBootstrapper", MacPrograms.Folder("Macssider"));
				NSApplication.SharedApplication.MainMenu = MacPrograms.MainMenu();
				var parts = new Parts();
				_program.Satisfy(parts);
				// The user's timeframe, as View > Timeframe sets it.
				NSApplication.SharedApplication.MainMenu.Items.Single(i => i.Submenu?.Title == "View").Submenu.ItemWithTitle("Timeframe").Submenu.ItemWithTitle("2 min").PerformActivate();
				parts.Emitter.AdapterScanThread.Join();
				parts.Emitter.Stop();
				parts.Emitter.ScanOnce();
				MacPrograms.PickRow(MacPrograms.Outlet<NSTableView>(parts.GroupTable, "ItsGroupTableView"), "Lighthouse");

				var view = MacPrograms.Outlet<DataOverTimeView>(parts.Graph, "ItsNetworkDataOverTimeView");
				List<CGPath> lines = NSGraphicsContext.CurrentContext.GraphicsPort.Paths;
				lines.Clear();
				view.DrawRect(view.Bounds);

				// The picked radio's line, then one each for its same-channel and its overlapping neighbours (the 5 GHz radio
				// is neither).
				Assert.Equal(3, lines.Count);
			}
			finally
			{
				CWWiFiClient.Detach(en0);
				File.Delete(bss);
			}
		}

		private sealed class Parts
		{
			[Import] public OfficeModuleDefinition Module;
			[Import] public WiFiDataEmitter Emitter;
			[Import] public GroupTableViewController GroupTable;
			[Import] public DataOverTimeViewController Graph;
		}
	}
}
