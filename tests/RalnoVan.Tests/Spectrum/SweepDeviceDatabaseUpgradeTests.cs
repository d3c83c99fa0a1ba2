using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SQLite;
using System.IO;
using RalnoVan.DataStoreConnection;
using RalnoVan.SweepDeviceDataStore;
using Xunit;

namespace RalnoVan.Tests.Spectrum
{
	/// <summary>
	/// The spectrum recording upgrade 13 -> 14 run through the shared SqliteConnection on a real file.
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
