using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RalnoVan.DataStoreConnection;
using RalnoVan.Diagnostics;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Local.Wifi;
using RalnoVan.Model.Interface;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;
using RalnoVan.WifiDataStore;
using Xunit;

namespace RalnoVan.Tests.WiFi
{
	/// <summary>
	/// Wi-Fi logging of the spectrum program: scanned networks go into the 088 SQLite store as
	/// WifiLogger hands them on (ChanalyzerAccessPoint elements of one batch) and are read back by
	/// time range.
	/// </summary>
	public class WifiSqlStoreJobTests : IDisposable
	{
		private readonly string _folder = Path.Combine(Path.GetTempPath(), "wifistore-" + Guid.NewGuid().ToString("N"));
		private readonly SqliteConnection _connection;
		private readonly EventAggregator _events = new EventAggregator();
		private readonly WifiSqlStore _store;

		public WifiSqlStoreJobTests()
		{
			_connection = new SqliteConnection { ItsLiveDataPath = Path.Combine(_folder, "live", "wifi.db") };
			_store = new WifiSqlStore(_events, _connection);
			_store.ReInitializeLiveDataStore();
		}

		public void Dispose()
		{
			_store.Dispose();
			_connection.Dispose();
			Directory.Delete(_folder, true);
		}

		private static ChanalyzerAccessPoint Scanned(string bssid, string ssid, string security, int rssi, DateTime time, ChannelBand band = ChannelBand.TwoGhz)
		{
			var settings = new PhyTypeSettings { Band = band };
			settings.ItsPhyType = WlanPhyType.Ht;
			settings.SetSupportedPhyTypes(new[] { WlanPhyType.Erp, WlanPhyType.Ht });
			return new ChanalyzerAccessPoint(new RawNetworkData(2437, 6, false)
			{
				ItsBssid = new MacAddress(bssid),
				ItsSsid = ssid,
				ItsSecurityString = security,
				ItsRssi = rssi,
				ItsTimestamp = time,
				ItsPhyTypeSettings = settings,
				// as the scanner hands a reading on: with the BSS entry's information elements
				ItsInformationElements = new byte[0]
			});
		}

		// The logging job itself (scan -> WifiLogger -> WifiDataModel -> this store) is WifiLoggerJobTests.
		[Fact]
		public void PhyTypesAndCaptureTimeOfAReadingSurviveTheStoreAndItsFirstReadingStartsTheSession()
		{
			DateTime now = DateTime.Now;
			_store.LogDataForSession(null, new IDataElement[]
			{
				Scanned("00:11:22:33:44:55", "Lab", "WPA2_PSK:CCMP", -48, now),
				Scanned("02:aa:bb:cc:dd:ee", "Guest", "Open", -71, now.AddMilliseconds(200), ChannelBand.FiveGhz)
			});

			List<IRawNetworkData> back = _store.GetDataBetweenTimes(null, DataElementType.Wifi, now.AddSeconds(-1), now.AddSeconds(1))
				.Cast<ChanalyzerAccessPoint>().Select(ap => ap.ItsRawNetworkData).ToList();

			Assert.Equal(WlanPhyType.Ht, back[0].ItsPhyTypeSettings.PhyType);
			Assert.True(back[0].ItsPhyTypeSettings.PhyTypes.SequenceEqual(new[] { WlanPhyType.Erp, WlanPhyType.Ht }));
			Assert.Equal(ChannelBand.TwoGhz, back[0].ItsPhyTypeSettings.Band);
			Assert.Equal(ChannelBand.FiveGhz, back[1].ItsPhyTypeSettings.Band);
			Assert.True(Math.Abs((back[1].ItsTimestamp - now.AddMilliseconds(200)).TotalMilliseconds) < 1);
			Assert.Equal(now, _store.GetSessionStartTime(null));
		}

		[Fact]
		public void RepeatedObservationsOfOneNetworkShareOneAccessPointRowAndAreEachKept()
		{
			DateTime now = DateTime.Now;
			_store.LogDataForSession(null, new IDataElement[] { Scanned("00:11:22:33:44:55", "Lab", "WPA2_PSK", -48, now) });
			_store.LogDataForSession(null, new IDataElement[] { Scanned("00:11:22:33:44:55", "Lab", "WPA2_PSK", -52, now.AddSeconds(1)) });
			_store.LogDataForSession(null, new IDataElement[] { Scanned("00:11:22:33:44:55", "Lab renamed", "WPA2_PSK", -50, now.AddSeconds(2)) });

			Assert.Equal(2, _store.GetDataElementCountForSession(null));
			Assert.Equal(3, _store.GetDataBetweenTimes(null, now.AddSeconds(-1), now.AddSeconds(3)).Count());
			Assert.Throws<ArgumentException>(() => _store.GetDataBetweenTimes(null, DataElementType.Sweep, now, now));
		}

		[Fact]
		public void AnOlderFileIsBackedUpAndUpgradedStepByStepWhenOpened()
		{
			_store.LogDataForSession(null, new IDataElement[] { Scanned("00:11:22:33:44:55", "Lab", "Open", -48, DateTime.Now) });
			string older = Path.Combine(_folder, "older.db");
			File.Copy(_connection.ItsLiveDataPath, older);
			// A version 13 file as the older program left it, with the Tests table the 13-to-14 step indexes.
			_connection.ExecuteNonQuery(older, "UPDATE MetaData SET Value = '13' WHERE Key = 'DataStoreVersion'; CREATE TABLE Tests (Id INTEGER);");

			Assert.True(_store.VerifyDataStoreIntegrity(older));
			Assert.Equal("14", _store.GetDataStoreVersion(older));
			Assert.True(File.Exists(older + ".bak"));
			Assert.True(_store.IsPlayingRecording());
		}

		[Fact]
		public void AFileThatIsNotAnSqliteStoreIsRefusedWithAMessageToTheUser()
		{
			_store.LogDataForSession(null, new IDataElement[] { Scanned("00:11:22:33:44:55", "Lab", "Open", -48, DateTime.Now) });
			string notAStore = Path.Combine(_folder, "notes.db");
			File.WriteAllText(notAStore, "just some text, not a database");
			var messages = new List<ErrorMessageEventArgs>();
			_events.GetEvent<NotifyUserEvent>().Subscribe(messages.Add, true);

			Assert.False(_store.VerifyDataStoreIntegrity(notAStore));
			Assert.Single(messages);
			Assert.False(_store.IsPlayingRecording());
		}

		[Fact]
		public void AnAliasChangedWhileARecordingIsOpenLeavesTheRecordingsOtherNetworksAlone()
		{
			string recording = Path.Combine(_folder, "recording.db");
			using (var recordingConnection = new SqliteConnection { ItsLiveDataPath = recording })
			using (var recorder = new WifiSqlStore(new EventAggregator(), recordingConnection))
			{
				recorder.ReInitializeLiveDataStore();
				recorder.LogDataForSession(null, new IDataElement[] { Scanned("02:aa:bb:cc:dd:ee", "Guest", "Open", -71, DateTime.Now) });
			}
			_store.LogDataForSession(null, new IDataElement[] { Scanned("00:11:22:33:44:55", "Lab", "Open", -48, DateTime.Now) });
			Assert.True(_store.VerifyDataStoreIntegrity(recording));

			_events.GetEvent<AliasModifiedEvent>().Publish(new AliasModifiedEventArgs(new MacAddress("00:11:22:33:44:55").ItsUlongRadioValue, "Kitchen"));

			Assert.Equal(0L, Convert.ToInt64(_connection.ExecuteScalar(recording, "SELECT COUNT(*) FROM Bssids WHERE Alias = 'Kitchen';", null)));
		}
	}
}
