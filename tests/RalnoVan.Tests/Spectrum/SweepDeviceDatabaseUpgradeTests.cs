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
}
