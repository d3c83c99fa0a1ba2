using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using RalnoVan.DataStoreConnection;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Local.Wifi;
using RalnoVan.Local.Wifi.Event;
using RalnoVan.Model;
using RalnoVan.Model.Interface;
using RalnoVan.WiFi.Models;
using RalnoVan.WifiDataStore;
using Xunit;

namespace RalnoVan.Tests.WiFi
{
	/// <summary>
	/// The live Wi-Fi data window of the spectrum program (060 DataWindow over the "Wifi" data model
	/// and its 088 SQLite store): it keeps the readings within its span up to now, hands on those
	/// that come in, and sheds what a narrower span leaves behind.
	/// </summary>
	public class WifiDataWindowTests : IDisposable
	{
		private readonly string _folder = Path.Combine(Path.GetTempPath(), "wifiwindow-" + Guid.NewGuid().ToString("N"));
		private readonly SqliteConnection _connection;
		private readonly EventAggregator _events = new EventAggregator();
		private readonly WifiSqlStore _store;

		public WifiDataWindowTests()
		{
			_connection = new SqliteConnection { ItsLiveDataPath = Path.Combine(_folder, "wifi.db") };
			_store = new WifiSqlStore(_events, _connection);
			_store.ReInitializeLiveDataStore();
		}

		public void Dispose()
		{
			_store.Dispose();
			_connection.Dispose();
			Directory.Delete(_folder, true);
		}

		private void Log(string bssid, string ssid, DateTime time)
		{
			var reading = new RawNetworkData(2437, 6, false) { ItsBssid = new MacAddress(bssid), ItsSsid = ssid, ItsRssi = -50, ItsTimestamp = time };
			_store.LogDataForSession(null, new IDataElement[] { new ChanalyzerAccessPoint(reading) });
		}

		private static string[] Ssids(IEnumerable<IDataElement> elements) =>
			elements.Cast<ChanalyzerAccessPoint>().Select(ap => ap.ItsRawNetworkData.ItsSsid).OrderBy(s => s).ToArray();

		[Fact]
		public void TheLiveWindowKeepsItsSpanUpToNowHandsOnNewReadingsAndShedsWhatANarrowerSpanLeavesBehind()
		{
			DateTime now = DateTime.Now;
			Log("00:11:22:33:44:01", "Old", now.AddSeconds(-30));
			Log("00:11:22:33:44:02", "Lab", now.AddSeconds(-8));
			Log("00:11:22:33:44:03", "Guest", now.AddSeconds(-2));
			var model = new WifiDataModel(_store);
			IDataWindow window = new DataWindow(_events, model);
			var handed = new List<DataWindowDataEventArgs<IDataElement>>();
			_events.GetEvent<WifiDataAlteredEvent>().Subscribe(handed.Add, true);

			// No fixed head: the window ends at now and holds the last ten seconds.
			window.UpdateTimes(DateTime.MinValue, TimeSpan.FromSeconds(10));
			window.Reconfigure();
			Assert.Equal(new[] { "Guest", "Lab" }, Ssids(window.ItsActiveElementCollection));

			// A reading that comes in is handed on as the one added, with all the window holds.
			int before = window.ItsActiveElementCollection.Count;
			Thread.Sleep(50);
			Log("00:11:22:33:44:04", "Cafe", DateTime.Now);
			((DataWindow)window).TallyNewData(before, model.ItsActiveSession);
			DataWindowDataEventArgs<IDataElement> added = handed.Last();
			Assert.Equal(new[] { "Cafe" }, Ssids(added.AddedData));
			Assert.Equal(new[] { "Cafe", "Guest", "Lab" }, Ssids(added.WindowData));
			Assert.Equal("Wifi", added.DataSourceName);

			// A narrower span: the refresh sheds the older reading and hands on copies of the rest.
			window.UpdateTimes(DateTime.MinValue, TimeSpan.FromSeconds(5));
			window.Refresh();
			Assert.Equal(new[] { "Cafe", "Guest" }, Ssids(window.ItsActiveElementCollection));
			List<IDataElement> copies = handed.Last().AddedData;
			Assert.Equal(new[] { "Cafe", "Guest" }, Ssids(copies));
			Assert.DoesNotContain(copies, c => window.ItsActiveElementCollection.Contains(c));

			// The store hands each reading on once: setting the window up again keeps what it holds.
			window.Reconfigure();
			Assert.Equal(new[] { "Cafe", "Guest" }, Ssids(window.ItsActiveElementCollection));

			// A reading of another source's session is not this window's: nothing is handed on.
			int events = handed.Count;
			((DataWindow)window).TallyNewData(0, new RalnoVan.SweepDeviceBase.Models.SweepDeviceSessionInfo());
			Assert.Equal(events, handed.Count);
		}
	}
}
