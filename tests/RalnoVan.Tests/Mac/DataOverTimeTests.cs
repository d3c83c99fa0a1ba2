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
using Mac::RalnoVan.Inssider.Services;
using Mac::RalnoVan.NetworksPresenter.Mac.Services;
using Mac::RalnoVan.NetworksPresenter.Mac.UI;
using Mac::RalnoVan.WiFi.Models;
using Mac::RalnoVan.WiFi.Services;
using Xunit;

namespace RalnoVan.Tests.Mac
{
	/// <summary>
	/// The data-over-time graph (005 DataOverTimeView, fed by DataOverTimeViewController at each batch) in Macssider's
	/// container, scanning a BSS file through the CoreWLAN stand-in with Radio grouping and a radio picked in the group
	/// table. The stand-in's drawing context keeps nothing drawn and the view keeps no illustrator, so the view's DrawRect
	/// is run as composed and the radio lines it builds (RadioLinesOverTimeIllustrator over the picked radio, the radio
	/// store and the colours) are drawn into a context that keeps each line.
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
				parts.Emitter.AdapterScanThread.Join();
				parts.Emitter.Stop();
				parts.Emitter.ScanOnce();
				NSTableView tableView = MacPrograms.Outlet<NSTableView>(parts.GroupTable, "ItsGroupTableView");
				var ssids = new NSTableColumn("SSIDsColumn");
				tableView.SelectRow(Enumerable.Range(0, (int)tableView.RowCount).Single(row => ((NSTableCellView)tableView.ViewForRow(row, ssids)).TextField.StringValue == "Lighthouse"), false);

				var view = MacPrograms.Outlet<DataOverTimeView>(parts.Graph, "ItsNetworkDataOverTimeView");
				view.DrawRect(view.Bounds);
				var span = TimeSpan.FromMinutes(2);
				DrawingSizeInitializer size = new OverTimeDrawingSizeInitializerBuilder().AddBounds(new CGRect(0, 0, 400, 200)).AddMargins(new[] { 35f, 10f, 10f, 25f }).AddTimeSpan(span).Build();
				var lines = new Lines();
				new RadioLinesOverTimeIllustrator(parts.Networks.ItsSelectedGroupViewModel.ItsCurrentGroup, parts.Radios, parts.Colors, span, 3, FontDictionaryProvider.FontDictionaryProviderInstance()).Draw(lines, size);

				// The picked radio's line, then one each for its same-channel and its overlapping neighbours (the 5 GHz radio
				// is neither), each at its radio's signal.
				Assert.Equal(new[] { -47, -82, -84 }, lines.Paths.Select(p => (int)Math.Round((p.Points[0].Y - size.ItsBottomMargin) / size.ItsPixelsPerPointVertical + size.ItsMinVerticalValue)));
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
			[Import] public NetworkDataProvider Networks;
			[Import] public RadioStore Radios;
			[Import] public InssiderColorFactory Colors;
		}

		/// <summary>A drawing context that keeps the paths it is given.</summary>
		private sealed class Lines : ICGContext
		{
			public readonly List<CGPath> Paths = new List<CGPath>();
			public CGPoint TextPosition { get; set; }
			public CGColor ItsFillColor { set { } }
			public float ItsLineWidth { set { } }
			public CGColor ItsStrokeColor { set { } }
			public CGTextDrawingMode ItsTextDrawingMode { set { } }
			public bool ItsAllowsSubpixelPositioningFlag { set { } }
			public bool ItsShouldSubpixelPositionFontsFlag { set { } }
			public bool ItsShouldAntialiasFlag { set { } }
			public bool ItsShouldSmoothFontsFlag { set { } }
			public void AddPath(CGPath path) { Paths.Add(path); }
			public void StrokePath() { }
			public void StrokeRect(CGRect rect) { }
			public void FillPath() { }
			public void FillRect(CGRect rect) { }
			public void SelectFont(string name, float size, CGTextEncoding textEncoding) { }
			public void ShowText(string str) { }
			public void StrokeLineSegments(CGPoint[] points) { }
			public void DrawImage(CGRect rect, CGImage image) { }
			public void SetLineDash(nfloat phase, nfloat[] lengths) { }
		}
	}
}
