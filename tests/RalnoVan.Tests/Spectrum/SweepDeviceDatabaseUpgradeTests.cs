using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SQLite;
using System.IO;
using Ninject;
using Ninject.Modules;
using RalnoVan.DataStoreConnection;
using RalnoVan.Model;
using RalnoVan.Model.Interface;
using RalnoVan.Player;
using RalnoVan.SweepDeviceBase.Models;
using RalnoVan.SweepDeviceDataStore;
using Xunit;
using ProgramSettings = global::Chanalyzer.Properties.Settings;

namespace RalnoVan.Tests.Spectrum
{
	/// <summary>
	/// The spectrum recording upgrades run through the shared SqliteConnection on a real file: opened by the
	/// program's sweep data model, and the 13 -> 14 step on its own.
	/// </summary>
	public sealed class SweepDeviceDatabaseUpgradeTests : IDisposable
	{
		private readonly string _database = Path.Combine(Path.GetTempPath(), "upgrade-" + Guid.NewGuid().ToString("N") + ".db");
		private readonly SqliteConnection _connection = new SqliteConnection();

		public void Dispose()
		{
			_connection.Dispose();
			File.Delete(_database);
		}

		private void CreateVersion13Recording(bool withMarkingTypeColumn)
		{
			_connection.ExecuteNonQuery(_database, "CREATE TABLE Preferences (RowId INTEGER PRIMARY KEY, Version TEXT)");
			_connection.ExecuteNonQuery(_database, "INSERT INTO Preferences (RowId, Version) VALUES (1, @version)",
				new List<DbParameter> { SqliteConnection.CreateParameter("@version", "13") });
			_connection.ExecuteNonQuery(_database, withMarkingTypeColumn
				? "CREATE TABLE SpectrumAnalyzerMetaData (Id INTEGER PRIMARY KEY, MarkingTypeID INTEGER)"
				: "CREATE TABLE SpectrumAnalyzerMetaData (Id INTEGER PRIMARY KEY)");
		}

		private string StoredVersion()
		{
			return (string)_connection.ExecuteScalarQuery(_database, "SELECT Version FROM Preferences WHERE RowId = 1");
		}

		private void OpenInTheSweepModel()
		{
			_connection.CloseConnection();
			var kernel = new StandardKernel();
			kernel.Load(new INinjectModule[] { new EventAndSettingsModule(), new VisualizationModule() });
			kernel.Bind<IDataStore>().To<RalnoVan.SweepDeviceDataStore.SweepDeviceSqlStore>().InSingletonScope().Named(ProgramSettings.Default.SweepDeviceDataStoreType);
			kernel.Bind<IDataStoreConnection>().ToConstant<IDataStoreConnection>(_connection);
			kernel.Bind<TimeSpanSynchronizer>().To<TimeSpanSynchronizer>().InSingletonScope();
			var model = Assert.IsType<SweepDeviceDataModel>(kernel.Get<IDataModel>(DataModelType.Sweep.GetDescription()));

			Assert.True(model.OpenDataModel(_database));
			model.CloseDataModel();
		}

		/// <summary>
		/// The sweep data model and store as the program's kernel makes them (026 VisualizationModule, 001
		/// AppBindingsModule's sweep store binding, by its key): opening a version 13 recording runs 13 -> 14 and
		/// 14 -> 15, which types each stored device by the bands its model sweeps.
		/// </summary>
		[Fact]
		public void OpeningAVersion13RecordingInTheSweepModelUpgradesItTo15()
		{
			CreateVersion13Recording(withMarkingTypeColumn: false);
			_connection.ExecuteNonQuery(_database, "CREATE TABLE SweepDevice (RowId INTEGER PRIMARY KEY, HardwareVersion TEXT)");
			_connection.ExecuteNonQuery(_database, "INSERT INTO SweepDevice (HardwareVersion) VALUES ('WiSpy24X'), ('WiPry'), ('Unknown')");
			OpenInTheSweepModel();

			Assert.Equal("15", StoredVersion());
			Assert.True(_connection.HasTable(_database, "MarkingTypeCompatibility"));
			Assert.Equal(1L, _connection.GetCount(_database, "SELECT DeviceType FROM SweepDevice WHERE HardwareVersion = 'WiSpy24X'"));
			Assert.Equal(0L, _connection.GetCount(_database, "SELECT COUNT(*) FROM SweepDevice WHERE HardwareVersion <> 'WiSpy24X' AND DeviceType <> 0"));
		}

		/// <summary>
		/// A version 1.1 recording: each point of interest's Base64 readings go to poi_data in batches of
		/// 100, timed in milliseconds from the first one, and its screenshots to the new screenshot table.
		/// </summary>
		[Fact]
		public void OpeningAVersion11RecordingMovesItsPointsOfInterestAndScreenshots()
		{
			_connection.ExecuteNonQuery(_database, "CREATE TABLE version (dataVersion TEXT); INSERT INTO version VALUES ('1.1')");
			_connection.ExecuteNonQuery(_database, "CREATE TABLE poi (poiSeriesId INTEGER, poi TEXT); INSERT INTO poi VALUES (7, 'desk')");
			_connection.ExecuteNonQuery(_database, "CREATE TABLE poi_7 (spectrumData TEXT, timestampSeconds INTEGER, timestampMilliseconds INTEGER)");
			for (int i = 0; i < 150; i++)
			{
				_connection.ExecuteNonQuery(_database, "INSERT INTO poi_7 VALUES (@data, @s, @ms)", new List<DbParameter>
				{
					SqliteConnection.CreateParameter("@data", Convert.ToBase64String(new byte[] { (byte)i, 9 })),
					SqliteConnection.CreateParameter("@s", 1000 + i / 4), SqliteConnection.CreateParameter("@ms", i % 4 * 250)
				});
			}
			_connection.ExecuteNonQuery(_database, "CREATE TABLE screenshots (poi INTEGER, study INTEGER, device INTEGER, timestamp INTEGER, " +
				"screenshotPath TEXT, caption TEXT, description TEXT, tags TEXT); INSERT INTO screenshots VALUES (7, 1, 2, 1005, 'a.png', 'c', 'd', 't')");

			OpenInTheSweepModel();

			Assert.Equal("1.2", _connection.ExecuteScalarQuery(_database, "SELECT dataVersion FROM version"));
			Assert.False(_connection.HasTable(_database, "poi_upgradeTable"));
			Assert.Equal(150L, _connection.GetCount(_database, "SELECT COUNT(*) FROM poi_data WHERE poiSeriesId = 7"));
			Assert.Equal(1035750L, _connection.GetCount(_database, "SELECT timestampMilliseconds FROM poi_data WHERE spectrumData = X'8F09'"));
			Assert.Equal(1005000L, _connection.GetCount(_database, "SELECT timestampMilliseconds FROM screenshot WHERE screenshotPath = 'a.png'"));
		}

		[Fact]
		public void UpgradeAddsTheMarkingTypeSchemaAndRecordsVersion14()
		{
			CreateVersion13Recording(withMarkingTypeColumn: false);

			new DatabaseUpgrade13To14(_database, _connection).Upgrade();

			Assert.Equal("14", StoredVersion());
			Assert.True(_connection.HasTable(_database, "MarkingTypeCompatibility"));
			Assert.Equal(0L, _connection.GetCount(_database, "SELECT COUNT(MarkingTypeID) FROM SpectrumAnalyzerMetaData WHERE MarkingTypeID <> 0"));
		}

		[Fact]
		public void FailedUpgradeRollsBackEveryStepAndKeepsVersion13()
		{
			CreateVersion13Recording(withMarkingTypeColumn: true);

			Assert.Throws<SQLiteException>(() => new DatabaseUpgrade13To14(_database, _connection).Upgrade());

			Assert.Equal("13", StoredVersion());
			Assert.False(_connection.HasTable(_database, "MarkingTypeCompatibility"));
		}

		[Fact]
		public void ValuesReachSqliteAsParametersNotAsText()
		{
			_connection.ExecuteNonQuery(_database, "CREATE TABLE Names (Name TEXT)");
			const string hostile = "x'); DROP TABLE Names; --";

			_connection.ExecuteNonQuery(_database, "INSERT INTO Names (Name) VALUES (@name)",
				new List<DbParameter> { SqliteConnection.CreateParameter("@name", hostile) });

			Assert.Equal(hostile, _connection.ExecuteScalarQuery(_database, "SELECT Name FROM Names"));
		}

		[Fact]
		public void AnUpgradeWithoutASqliteConnectionIsRefused()
		{
			Assert.Throws<ArgumentNullException>(() => new DatabaseUpgrade13To14(_database, null).Upgrade());
		}
	}

	/// <summary>
	/// The middle generation's store (062 DataStore over its RecordingDatabaseManager, fronted by the older sweep
	/// manager) opens a 1.1 recording: the manager backs it up and runs the 1.1 -> 1.2 upgrade, and the store lists
	/// the recording's sessions.
	/// </summary>
	public sealed class RecordingDatabaseUpgradeTests : IDisposable
	{
		private readonly string _database = Path.Combine(Path.GetTempPath(), "recording11-" + Guid.NewGuid().ToString("N") + ".data");
		private readonly RalnoVan.Model.DataStore _store = new RalnoVan.Model.DataStore(new RalnoVan.Model.WiSpy.SweepDeviceManager());

		public void Dispose()
		{
			_store.Dispose();
			File.Delete(_database);
			File.Delete(_database + ".bak");
		}

		private object Scalar(string sql)
		{
			using (var connection = new SQLiteConnection("Data Source=" + _database + ";Version=3;"))
			using (var command = new SQLiteCommand(sql, connection))
			{
				connection.Open();
				return command.ExecuteScalar();
			}
		}

		private void CreateVersion11Recording()
		{
			using (var connection = new SQLiteConnection("Data Source=" + _database + ";Version=3;"))
			{
				connection.Open();
				foreach (string sql in new[]
				{
					"CREATE TABLE db_version (Id INTEGER PRIMARY KEY, Version TEXT)", "INSERT INTO db_version (Version) VALUES ('1.1')",
					"CREATE TABLE Meta (Id INTEGER PRIMARY KEY, Attribute TEXT, Value TEXT)", "INSERT INTO Meta (Attribute, Value) VALUES ('Version', '1.1')",
					"CREATE TABLE Yama (Id INTEGER PRIMARY KEY)", "INSERT INTO Yama VALUES (1)",
					"CREATE TABLE Titles (Id INTEGER PRIMARY KEY, Channel INTEGER, Epoch INTEGER)", "INSERT INTO Titles (Channel, Epoch) VALUES (6, 1000)",
					"CREATE TABLE SweepData (Id INTEGER PRIMARY KEY, Sweep INTEGER, EpochInSeconds INTEGER, Nanoseconds INTEGER, Data TEXT, Channel INTEGER)",
					"INSERT INTO SweepData (Sweep, EpochInSeconds, Nanoseconds, Data) VALUES (1000, 1700000000, 0, '0A0B0C')",
					"INSERT INTO SweepData (Sweep, EpochInSeconds, Nanoseconds, Data) VALUES (1000, 1700000001, 0, '0D0E0F')",
					"CREATE TABLE RecordedData (Id INTEGER PRIMARY KEY, Channel INTEGER, CurrentTimeStamp INTEGER, WifiTime INTEGER, YamaTime INTEGER, Ssid TEXT, Rssi INTEGER, AmplitudeOffset REAL, AmplitudeReferenceLevel REAL, FoundWhere INTEGER)",
					"CREATE TABLE Channel (Id INTEGER PRIMARY KEY, CHANNEL INTEGER, EPOCH INTEGER, SIGNALSTRENGTHS BLOB)",
					"CREATE TABLE WiFi (Id INTEGER PRIMARY KEY, CHANNEL INTEGER, RSSI INTEGER, SIGNALQUALITY INTEGER, TIMESTAMP INTEGER, SSID TEXT, PRIVACY TEXT, MACADDRESS TEXT, SUPPORTEDRATES TEXT, MODE TEXT)",
					"CREATE TABLE WifiData (Id INTEGER PRIMARY KEY, MacAddress TEXT, Ssid TEXT, SupportedRates TEXT, Channel INTEGER, SignalStrength INTEGER, Rssi INTEGER, EncryptionString TEXT, Mode TEXT, ReceiveTimeStampInUtcSeconds INTEGER)",
					"INSERT INTO WifiData (MacAddress, Ssid, SupportedRates, Channel, SignalStrength, Rssi, EncryptionString, Mode, ReceiveTimeStampInUtcSeconds) VALUES ('00112233AABB', 'lab', '54', 11, -60, 40, 'WPA2', 'Infrastructure', 1700000000)",
					"CREATE TABLE WiSpyHeader (id INTEGER PRIMARY KEY, Name TEXT, SessionId INTEGER, HardwareVersion TEXT, Time INTEGER, StartFreq INTEGER, StepSize INTEGER, Readings INTEGER, Offset REAL, Resolution REAL, Rssi INTEGER, Image BLOB, Complete INTEGER)",
					"INSERT INTO WiSpyHeader (id, Name, SessionId, HardwareVersion, Time, StartFreq, StepSize, Readings, Offset, Resolution, Rssi) VALUES (1, 'lab', 3, 'WiSpyDBx', 1700000000000, 2400000, 1000000, 3, -134.5, 0.5, 255)",
					"CREATE TABLE WiSpy (id INTEGER PRIMARY KEY, WiSpyHeader_id INTEGER, Time INTEGER, Msec INTEGER, Data BLOB)",
					"INSERT INTO WiSpy (WiSpyHeader_id, Time, Msec, Data) VALUES (1, 1700000000000, 0, X'0A0B0C')",
					"INSERT INTO WiSpy (WiSpyHeader_id, Time, Msec, Data) VALUES (1, 1700000001000, 0, X'0D0E0F')"
				})
				{
					using (var command = new SQLiteCommand(sql, connection)) command.ExecuteNonQuery();
				}
			}
		}

		[Fact]
		public void OpeningAVersion11RecordingBacksItUpUpgradesItTo12AndListsItsSessions()
		{
			CreateVersion11Recording();

			Assert.True(_store.LoadDatabase(_database));

			Assert.True(File.Exists(_database + ".bak"));
			Assert.Equal("1.2", Scalar("SELECT Value FROM Meta WHERE Attribute = 'Version'"));
			Assert.Equal(0L, Scalar("SELECT count(*) FROM Yama"));
			// The sweeps moved to their channel's table, the Wi-Fi readings to WiFi, and the old table is gone.
			Assert.Equal(2L, Scalar("SELECT count(*) FROM Channel WHERE CHANNEL = 6"));
			Assert.Equal(new byte[] { 0x0D, 0x0E, 0x0F }, (byte[])Scalar("SELECT SIGNALSTRENGTHS FROM Channel ORDER BY EPOCH DESC LIMIT 1"));
			Assert.Equal(1L, Scalar("SELECT count(*) FROM WiFi WHERE MACADDRESS = '00112233AABB'"));
			Assert.Equal(0L, Scalar("SELECT count(*) FROM sqlite_master WHERE name = 'WifiData'"));

			Assert.Equal(new[] { 3 }, _store.ItsSessionIdToSessionInfoDict.Keys);
			Assert.Equal(2, _store.ItsSessionIdToSessionInfoDict[3].ItsSweepCount);
		}

		/// <summary>
		/// A 1.1 recording with a recorded Wi-Fi row and a sweep taken half a second past its second, opened where
		/// the decimal separator is a comma: the row is kept once, its Wi-Fi time in milliseconds and its amplitudes
		/// as they were, and the sweep moves to its channel's table at its own time.
		/// </summary>
		[Fact]
		public void OpeningAVersion11RecordingKeepsItsRecordedRowsOnceAndItsSweepTimes()
		{
			CreateVersion11Recording();
			using (var connection = new SQLiteConnection("Data Source=" + _database + ";Version=3;"))
			{
				connection.Open();
				foreach (string sql in new[]
				{
					"INSERT INTO RecordedData (Channel, CurrentTimeStamp, WifiTime, YamaTime, Ssid, Rssi, AmplitudeOffset, AmplitudeReferenceLevel, FoundWhere) VALUES (6, 1700000000000, 1700000000, 3, 'lab', -60, -134.5, 0.5, 1)",
					"INSERT INTO SweepData (Sweep, EpochInSeconds, Nanoseconds, Data) VALUES (1000, 1700000002, 500000000, '101112')"
				})
				{
					using (var command = new SQLiteCommand(sql, connection)) command.ExecuteNonQuery();
				}
			}

			var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
			System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
			try
			{
				Assert.True(_store.LoadDatabase(_database));
			}
			finally
			{
				System.Threading.Thread.CurrentThread.CurrentCulture = culture;
			}

			Assert.Equal("1.2", Scalar("SELECT Value FROM Meta WHERE Attribute = 'Version'"));
			Assert.Equal(1L, Scalar("SELECT count(*) FROM RecordedData"));
			Assert.Equal(1700000000000L, Scalar("SELECT WifiTime FROM RecordedData"));
			Assert.Equal(-134.5, Scalar("SELECT AmplitudeOffset FROM RecordedData"));
			Assert.Equal(1700000002500L, Scalar("SELECT EPOCH FROM Channel WHERE SIGNALSTRENGTHS = X'101112'"));
		}

		/// <summary>
		/// The older status controller (026 DatabaseStateController) over the store says "Loading data" when the
		/// store opens a current (1.2) recording.
		/// </summary>
		[Fact]
		public void TheStatusControllerReportsTheStoreLoadingARecording()
		{
			CreateVersion11Recording();
			Assert.True(_store.LoadDatabase(_database));
			string upgraded = _database + ".12.data";
			File.Copy(_database, upgraded);
			// The upgrade leaves db_version as it was; the copy is marked 1.2, the version the store opens as is.
			using (var connection = new SQLiteConnection("Data Source=" + upgraded + ";Version=3;"))
			using (var command = new SQLiteCommand("UPDATE db_version SET Version = '1.2'", connection))
			{
				connection.Open();
				command.ExecuteNonQuery();
			}
			var texts = new List<string>();
			try
			{
				using (var controller = new RalnoVan.Controller.DatabaseStateController(_store))
				{
					controller.DatabaseStateChangeEvent.ItsEvent += (sender, e) => texts.Add(e.ItsMessage);
					Assert.True(_store.LoadDatabase(upgraded));
				}
			}
			finally
			{
				File.Delete(upgraded);
			}

			Assert.Equal(new[] { "Loading data" }, texts);
		}
	}
}
