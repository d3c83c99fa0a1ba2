/*
 * Stores interferer identifiers in a SQLite file, together with their categories, samples, the
 * devices those samples came from, width values and the raw sweep elements. OpenDataStore must run
 * first: it records the path used by every later call, creates the schema when the file is absent
 * and then raises the schema version step by step. A save goes from the identifier row down to its
 * unsaved samples, and each sample writes its device and then its sweep elements. A load goes the
 * other way, attaching category, samples, devices, sweeps and widths to each identifier row. Every
 * operation locks the one shared connection, and new row ids are taken as the table's maximum id
 * plus one while that lock is held.
 */
#region Imports

using Ninject;
using Ninject.Syntax;
using System.Text;
using System.Linq;
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using RalnoVan.SweepDeviceBase.Models;
using RalnoVan.DataStoreConnection;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.InterfererIdentifier.Model;

#endregion

namespace RalnoVan.InterfererIdentifier.SqlStore
{
	public class InterfererIdentifierDataStore : IInterfererIdentifierDataStore, IDisposable
	{
		/// <summary>
		/// Besides running every query, this connection object is the lock taken by every method.
		/// C# locks are re-entrant, so the nested helper calls made on one thread (save → AddSample
		/// → AddDevice → AddSweepElement) do not deadlock.
		/// </summary>
		protected SqliteConnection ItsDatabaseConnection { get; set; }
		/// <summary>
		/// Used only to tell the user when saving an identifier fails with a SQLite error.
		/// </summary>
		private readonly IEventAggregator eventAggregator;
		/// <summary>
		/// Passed with every SqlHelpers call. It stays null until OpenDataStore sets it.
		/// </summary>
		public String ItsDataPath { get; set; }

		#region ctor

		public InterfererIdentifierDataStore(IEventAggregator eventAggregator)
		{
			this.eventAggregator = eventAggregator;

			// The connection is resolved from the IoC kernel rather than passed in, so each store
			// gets whatever SqliteConnection binding that kernel supplies.
			ItsDatabaseConnection = ((IResolutionRoot)IoC.Get.Kernel).Get<SqliteConnection>();
		}

		#endregion

		#region Public Voids

		public void Dispose()
		{
			SqlHelpers.Dispose(ItsDatabaseConnection);
		}

		/// <summary>
		/// Path and schema setup; no other member is meaningful until this has run.
		/// </summary>
		public void OpenDataStore(String path)
		{
			ItsDataPath = path;

			// An absent file gets the base tables, a Versions row of '1' and the default
			// categories.
			if (!File.Exists(ItsDataPath))
				CreateNewDatabase();

			// The version is read again before each step, so a file at version 1 is raised to 2
			// and then to 3 in one call. The InterfererIdentifierWidths table exists only after
			// the version-1 step, which means a newly created file also depends on this check.
			if (SqlHelpers.GetSchemaVersion(ItsDatabaseConnection, ItsDataPath) == "1")
				UpgradeFromVersionOne();

			if (SqlHelpers.GetSchemaVersion(ItsDatabaseConnection, ItsDataPath) == "2")
				UpgradeFromVersionTwo();
		}

		/// <summary>
		/// Only rows of the SweepElements table are deleted here. Devices, samples and identifiers
		/// stay in place.
		/// </summary>
		public void RemoveAllSweeps()
		{
			lock (ItsDatabaseConnection)
			{
				// Sweep elements are the only sample data kept in SweepElements, so after this
				// call loaded samples come back with empty Data lists.
				const String sqlQuery = @"DELETE FROM '__DATABASE__'.'SweepElements'";
				SqlHelpers.ExecuteNonQuery(ItsDatabaseConnection, ItsDataPath, sqlQuery, null);
			}
		}

		#endregion

		#region Public Ints

		/// <summary>
		/// Public entry for adding one sample to an identifier that is already saved. The
		/// identifier's id becomes the sample's foreign key.
		/// </summary>
		public int AddSample(IInterfererIdentifierSample sample)
		{
			if (sample.InterfererIdentifier.Id == null)
				throw new ArgumentOutOfRangeException("sample", "Must have interferer identifier before saving sample");
			return AddSample(sample.InterfererIdentifier.Id.Value, sample);
		}

		#endregion

		#region Public Longs

		/// <summary>
		/// The insert uses the same validation and parameter set as an update. An identifier
		/// without an id is given max(Id)+1. The returned number counts affected rows; it is not
		/// the new row id.
		/// </summary>
		public long AddInterfererIdentifier(IInterfererIdentifier identifier)
		{
			return SaveOrUpdateInterfererIdentifier(
				identifier,
				@"INSERT INTO '__DATABASE__'.InterfererIdentifiers
(
	Id,
	Name,
	Description,
	Color,
	CategoryId,
	InterfererConfidenceScore,
	Centers,
	SampleCountMin,
	SampleCountMax,
	SweepsSeen,
	DetectionThreshold
)
VALUES
(
	@id,
	@name,
	@description,
	@color,
	@categoryId,
	@interfererConfidenceScore,
	@centers,
	@sampleCountMin,
	@sampleCountMax,
	@sweepsSeen,
	@detectionThreshold
); SELECT last_insert_rowid();
");
		}

		#endregion

		#region Public Readonly Collections

		/// <summary>
		/// Returns an empty list when the helper yields no reader.
		/// </summary>
		public IList<IInterfererCategory> GetAllCategories()
		{
			List<IInterfererCategory> categories = new List<IInterfererCategory>();

			object sqlConnectionLock = ItsDatabaseConnection;
			DbDataReader reader = null;

			lock (sqlConnectionLock)
			{
				const String sqlQuery =
@"SELECT *
FROM '__DATABASE__'.InterfererCategories";

				try
				{
					reader = SqlHelpers.ExecuteQuery(ItsDatabaseConnection, ItsDataPath, sqlQuery, null);

					if (reader == null)
						return categories;

					while (reader.Read())
					{
						// Category ids and colours are read through invariant-culture conversions,
						// matching how they were written.
						InterfererCategory category = new InterfererCategory(Convert.ToInt32(reader["Id"], CultureInfo.InvariantCulture))
						{
							Name = reader["Name"].ToString(),
							Color = Convert.ToUInt32(reader["Color"], CultureInfo.InvariantCulture)
						};

						categories.Add(category);
					}
				}
				finally
				{
					if (reader != null) reader.Close();
				}
			}

			return categories;
		}

		/// <summary>
		/// Each identifier row triggers further queries for its category, samples (with their
		/// devices and sweeps) and widths while the outer reader is still open on the same
		/// connection.
		/// </summary>
		public IList<IInterfererIdentifier> GetAllInterfererIdentifiers()
		{
			List<IInterfererIdentifier> identifiers = new List<IInterfererIdentifier>();

			const String sqlQuery =
@"SELECT *
FROM '__DATABASE__'.InterfererIdentifiers";

			object sqlConnectionLock = ItsDatabaseConnection;

			DbDataReader reader = null;

			lock (sqlConnectionLock)
			{
				try
				{
					reader = SqlHelpers.ExecuteQuery(ItsDatabaseConnection, ItsDataPath, sqlQuery, null);

					if (reader == null)
						return identifiers;

					while (reader.Read())
					{
						// The Description column must hold a BLOB, because it is cast straight to
						// a byte array.
						InterfererIdentifier newIdentifier = new InterfererIdentifier(Convert.ToInt32(reader["Id"], CultureInfo.InvariantCulture))
						{
							Description = (byte[])reader["Description"],
							InterfererConfidenceScore = Convert.ToSingle(reader["InterfererConfidenceScore"], CultureInfo.InvariantCulture),
							Name = reader["Name"].ToString(),
							Category = GetInterfererCategory(Convert.ToInt32(reader["CategoryId"], CultureInfo.InvariantCulture)),
							SampleCountMin = Convert.ToSingle(reader["SampleCountMin"], CultureInfo.InvariantCulture),
							SampleCountMax = Convert.ToSingle(reader["SampleCountMax"], CultureInfo.InvariantCulture),
							SweepsSeen = Convert.ToSingle(reader["SweepsSeen"], CultureInfo.InvariantCulture),
							DetectionThreshold = Convert.ToSingle(reader["DetectionThreshold"], CultureInfo.InvariantCulture)
						};

						Int32? identifierId = newIdentifier.Id;

						if (identifierId != null)
						{
							PopulateIdentifierSamples(newIdentifier);
							PopulateIdentifierWidths(newIdentifier);
						}

						identifiers.Add(newIdentifier);
					}
				}
				finally
				{
					if (reader != null) reader.Close();
				}
			}

			return identifiers;
		}

		#endregion

		#region Public Device

		/// <summary>
		/// If no row matches, the result is an identifier carrying the requested id with every
		/// other field left at its default. If several rows matched, the last one read would win.
		/// </summary>
		public IInterfererIdentifier GetInterfererIdentifier(Int64 id)
		{
			object sqlConnectionLock = ItsDatabaseConnection;
			DbDataReader reader = null;

			InterfererIdentifier identifier = new InterfererIdentifier((int)id);

			lock (sqlConnectionLock)
			{
				const String sqlQuery =
@"SELECT *
FROM '__DATABASE__'.InterfererIdentifiers
WHERE Id=@id";

				try
				{
					IList<DbParameter> dbParameters = new List<DbParameter>();
					dbParameters.Add(new SQLiteParameter("@id", id));

					reader = SqlHelpers.ExecuteQuery(ItsDatabaseConnection, ItsDataPath, sqlQuery, dbParameters);

					// This call reads without a null check on the reader, unlike
					// GetAllInterfererIdentifiers.
					while (reader.Read())
					{
						InterfererIdentifier newIdentifier = new InterfererIdentifier(Convert.ToInt32(reader["Id"], CultureInfo.InvariantCulture))
						{
							Description = (byte[])reader["Description"],
							InterfererConfidenceScore = Convert.ToSingle(reader["InterfererConfidenceScore"], CultureInfo.InvariantCulture),
							Name = reader["Name"].ToString(),
							Category = GetInterfererCategory(Convert.ToInt32(reader["CategoryId"], CultureInfo.InvariantCulture)),
							SampleCountMin = Convert.ToSingle(reader["SampleCountMin"], CultureInfo.InvariantCulture),
							SampleCountMax = Convert.ToSingle(reader["SampleCountMax"], CultureInfo.InvariantCulture),
							SweepsSeen = Convert.ToSingle(reader["SweepsSeen"], CultureInfo.InvariantCulture),
							DetectionThreshold = Convert.ToSingle(reader["DetectionThreshold"], CultureInfo.InvariantCulture)
						};

						Int32? identifierId = newIdentifier.Id;

						if (identifierId != null)
						{
							PopulateIdentifierSamples(newIdentifier);
							PopulateIdentifierWidths(newIdentifier);
						}

						identifier = newIdentifier;
					}
				}
				finally
				{
					if (reader != null) reader.Close();
				}
			}

			return identifier;
		}

		/// <summary>
		/// Resolves the name to an id with a scalar query and then loads the full identifier
		/// through GetInterfererIdentifier.
		/// </summary>
		public IInterfererIdentifier GetInterfererIdentifierByName(String identifierName)
		{
			if (String.IsNullOrEmpty(identifierName))
				throw new NullReferenceException("identifierName");

			IList<DbParameter> dbParameters = new List<DbParameter>();

			object sqlConnectionLock = ItsDatabaseConnection;
			IInterfererIdentifier hardwareController;
			SQLiteParameter setting = new SQLiteParameter("@name", DbType.String);
			setting.Value = identifierName;
			dbParameters.Add(setting);

			lock (sqlConnectionLock)
			{
				const String sqlQuery =
@"SELECT *
FROM '__DATABASE__'.InterfererIdentifiers
WHERE Name=@name";

				// SELECT * returns Id as its first column, so the scalar is the matching
				// identifier's id. If several rows share the name, the first one returned is used.
				hardwareController = GetInterfererIdentifier(Convert.ToInt32(SqlHelpers.ExecuteScalar(ItsDatabaseConnection, ItsDataPath, sqlQuery, dbParameters), CultureInfo.InvariantCulture));
			}

			return hardwareController;
		}

		/// <summary>
		/// Deletes from the bottom up: the sweep elements and rows of the in-memory samples, then
		/// the identifier row, then its widths.
		/// </summary>
		public void RemoveInterfererIdentifier(IInterfererIdentifier identifier)
		{
			if (identifier == null)
				throw new ArgumentNullException("identifier");

			if (identifier.Id == null)
				throw new ArgumentOutOfRangeException("identifier", "Interferer identifier has no identification number");

			object sqlConnectionLock = ItsDatabaseConnection;

			lock (sqlConnectionLock)
			{
				Int32 rowsPurged = 0;

				try
				{
					// Sweep elements are removed only for the samples held in the passed object.
					// Each of those samples must carry an id, otherwise an
					// ArgumentOutOfRangeException escapes, since the catch below handles SQLite
					// errors only.
					rowsPurged += RemoveInterfererIdentifierSamples(identifier);
					const String sqlQuery =
@"DELETE FROM '__DATABASE__'.InterfererIdentifiers
WHERE Id=@id
";

					IList<DbParameter> dbParameters = new List<DbParameter>();

					dbParameters.Add(new SQLiteParameter("@id", identifier.Id.Value));

					rowsPurged += SqlHelpers.ExecuteNonQuery(ItsDatabaseConnection, ItsDataPath, sqlQuery, dbParameters);
					rowsPurged += RemoveInterfererIdentifierWidths(identifier);
				}
				catch (SQLiteException ex)
				{
					// SQLite failures are logged and handed to SqlHelpers.Recover but not
					// rethrown. The caller sees only the trace line, whose row count stops at the
					// steps that completed.
					SqlHelpers.Recover(ItsDatabaseConnection, ItsDataPath);
					Trace.WriteLine(ex.Message);
				}

				Trace.WriteLine(String.Concat(new String[] { "Deleted InterfererIdentifier ", identifier.Name, ", rows purged: ", rowsPurged.ToString(), "." }));
			}
		}

		/// <summary>
		/// Goes through the same path as an insert. On an update the identifier already has an id,
		/// so only samples without ids are added and no widths are written.
		/// </summary>
		public Int64 UpdateInterfererIdentifier(IInterfererIdentifier identifier)
		{
			return SaveOrUpdateInterfererIdentifier(
				identifier,
				@"UPDATE '__DATABASE__'.InterfererIdentifiers
SET
	Name=@name,
	Description=@description,
	Color=@color,
	CategoryId=@categoryId,
	InterfererConfidenceScore=@interfererConfidenceScore,
	Centers=@centers,
	SampleCountMin=@sampleCountMin,
	SampleCountMax=@sampleCountMax,
	SweepsSeen=@sweepsSeen,
	DetectionThreshold=@detectionThreshold
WHERE Id=@id");
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Validates the identifier, runs the given INSERT or UPDATE with a fixed parameter set,
		/// then appends any child rows. The return value is the total number of rows affected by
		/// all of these statements.
		/// </summary>
		protected Int64 SaveOrUpdateInterfererIdentifier(IInterfererIdentifier identifier, String sqlQuery)
		{
			if (identifier == null)
				throw new ArgumentNullException("identifier");

			// -1 is refused as an id; null means "not yet stored" and leads to a fresh id below.
			if (identifier.Id != null && identifier.Id.Value == -1)
				throw new ArgumentOutOfRangeException("identifier", "Interferer identifier has an invalid identification number");

			if (identifier.SweepsSeen <= 0)
				throw new ArgumentOutOfRangeException("identifier", "Interferer identifier was never triggered!");

			// Either samples or widths is enough; the identifier is rejected only when both are
			// null or empty.
			if (identifier.Samples == null || identifier.Samples.Count == 0)
				if (identifier.Widths == null || identifier.Widths.Count == 0)
					throw new ArgumentOutOfRangeException("identifier", "Interferer identifier has no samples or data and cannot be saved");

			if (identifier.Description == null || identifier.Description.Length == 0)
				throw new ArgumentOutOfRangeException("identifier", "Interferer identifier has no description defined");

			if (String.IsNullOrEmpty(identifier.Name))
				throw new ArgumentOutOfRangeException("identifier", "Interferer identifier has no name defined");

			object sqlConnectionLock = ItsDatabaseConnection;

			Int64 rowId;

			lock (sqlConnectionLock)
			{
				int rowsAffected = 0;

				try
				{
					// A new identifier takes max(Id)+1 while holding the lock. Example: existing
					// ids 1, 2 and 5 give 6.
					int identifierId = identifier.Id == null
						? SqlHelpers.GetMaxId(ItsDatabaseConnection, ItsDataPath, "InterfererIdentifiers", "Id") + 1
						: identifier.Id.Value;

					IList<DbParameter> dbParameters = new List<DbParameter>();

					dbParameters.Add(new SQLiteParameter("@id", identifierId));
					dbParameters.Add(new SQLiteParameter("@name", DbType.String) { Value = identifier.Name });
					dbParameters.Add(new SQLiteParameter("@description", DbType.Binary) { Value = identifier.Description });
					// The identifier must have a category with a non-null id, because .Value is
					// read directly.
					dbParameters.Add(new SQLiteParameter("@categoryId", DbType.Int32) { Value = identifier.Category.Id.Value });
					// Color is always written as 0 and Centers as an empty string; the
					// identifier's own values for these are not stored.
					dbParameters.Add(new SQLiteParameter("@color", DbType.Single) { Value = 0 });
					dbParameters.Add(new SQLiteParameter("@interfererConfidenceScore", DbType.Single) { Value = identifier.InterfererConfidenceScore });
					dbParameters.Add(new SQLiteParameter("@centers", DbType.String) { Value = String.Empty });
					dbParameters.Add(new SQLiteParameter("@sampleCountMin", DbType.Single) { Value = identifier.SampleCountMin });
					dbParameters.Add(new SQLiteParameter("@sampleCountMax", DbType.Single) { Value = identifier.SampleCountMax });
					dbParameters.Add(new SQLiteParameter("@sweepsSeen", DbType.Single) { Value = identifier.SweepsSeen });
					dbParameters.Add(new SQLiteParameter("@detectionThreshold", DbType.Single) { Value = identifier.DetectionThreshold });

					rowsAffected += SqlHelpers.ExecuteNonQuery(ItsDatabaseConnection, ItsDataPath, sqlQuery, dbParameters);

					// Child rows are written only when the main statement touched exactly one row.
					// An UPDATE for an id that does not exist therefore adds nothing beneath it.
					if (rowsAffected == 1)
					{
						if (identifier.Samples != null)
							rowsAffected += identifier.Samples.ToList().FindAll(x => x.Id == null).Sum(x => AddSample(identifierId, x));

						if (identifier.Id == null && identifier.Widths != null)
							rowsAffected += identifier.Widths.Sum(x => AddWidth(identifierId, x));
					}
				}
				catch (SQLiteException e)
				{
					Trace.WriteLine(e.Message);
					// On failure the user is notified and the partial row count is returned. Rows
					// written before the error stay in place.
					eventAggregator.GetEvent<NotifyUserEvent>().Publish(new RalnoVan.Diagnostics.ErrorMessageEventArgs("Unable to scan a new interferer identifier into the database", "Unable to scan a new interferer identifier into the database"));

					return rowsAffected;
				}

				rowId = rowsAffected;
			}

			return rowId;
		}

		#endregion

		#region Private helper methods

		/// <summary>
		/// Inserts one sample under identifier id: its device if that device is not stored yet,
		/// then the sample row, then one SweepElements row per data element. The result is the sum
		/// of all rows written.
		/// </summary>
		private int AddSample(Int32 id, IInterfererIdentifierSample sample)
		{
			if (sample == null)
				throw new ArgumentNullException("sample");

			if (sample.Id != null)
				throw new ArgumentOutOfRangeException("sample", "Sample already exists - can't add to data store");

			IDevice device = sample.Device;

			if (device == null)
				throw new ArgumentOutOfRangeException("sample", "Sample's device was never set");

			// Zero is tested with a Double.Epsilon tolerance, so only exact zeros are rejected
			// here; negative values pass.
			if (Math.Abs(sample.MinimumY - 0.0) < Double.Epsilon)
				throw new ArgumentOutOfRangeException("sample", "Device minimum Y is unreasonably small");

			if (Math.Abs(sample.MaximumY - 0.0) < Double.Epsilon)
				throw new ArgumentOutOfRangeException("sample", "Device maximum Y is unreasonably small");

			if (Math.Abs(sample.AveragePower - 0.0) < Double.Epsilon)
				throw new ArgumentOutOfRangeException("sample", "Device average power is unreasonably small");

			if (Math.Abs(sample.PeakPower - 0.0) < Double.Epsilon)
				throw new ArgumentOutOfRangeException("sample", "Device peak power is unreasonably small");

			if (Math.Abs(sample.ChannelWidth - 0.0) < Double.Epsilon)
				throw new ArgumentOutOfRangeException("sample", "Device channel width is unreasonably small");

			// The ordering rules require average power strictly below peak power and minimum Y
			// strictly below maximum Y. For example, average −60 with peak −40 passes, while equal
			// values fail.
			if (sample.AveragePower >= sample.PeakPower)
				throw new ArgumentOutOfRangeException("sample", "Device average power is the same or bigger than peak power?");

			if (sample.MinimumY >= sample.MaximumY)
				throw new ArgumentOutOfRangeException("sample", "Device minimum y is the same or bigger than maximum y?");

			object sqlConnectionLock = ItsDatabaseConnection;

			lock (sqlConnectionLock)
			{
				// AddDevice returns 0 when the device row already exists, so the sum counts a
				// device only the first time it is seen.
				Int32 rowsAffected = AddDevice(sample.Device);

				// The sample id is taken before the insert and reused as SampleId for every sweep
				// element written below.
				Int32 sampleId = SqlHelpers.GetMaxId(ItsDatabaseConnection, ItsDataPath, "InterfererIdentifierSamples", "Id") + 1;

				IList<DbParameter> dbParameters = new List<DbParameter>();

				dbParameters.Add(new SQLiteParameter("@id", sampleId));
				dbParameters.Add(new SQLiteParameter("@interfererIdentifierId", DbType.Int32) { Value = id });
				dbParameters.Add(new SQLiteParameter("@deviceId", DbType.Int32) { Value = sample.Device.Id });
				dbParameters.Add(new SQLiteParameter("@averagePower", DbType.Single) { Value = sample.AveragePower });
				dbParameters.Add(new SQLiteParameter("@peakPower", DbType.Single) { Value = sample.PeakPower });
				dbParameters.Add(new SQLiteParameter("@minimumY", DbType.Single) { Value = sample.MinimumY });
				dbParameters.Add(new SQLiteParameter("@maximumY", DbType.Single) { Value = sample.MaximumY });
				dbParameters.Add(new SQLiteParameter("@channelWidth", DbType.Single) { Value = sample.ChannelWidth });

				rowsAffected += SqlHelpers.ExecuteNonQuery(ItsDatabaseConnection, ItsDataPath, @"INSERT INTO '__DATABASE__'.InterfererIdentifierSamples
(
	id,
	InterfererIdentifierId,
	DeviceId,
	AveragePower,
	PeakPower,
	MinimumY,
	MaximumY,
	ChannelWidth
)
VALUES
(
	@id,
	@interfererIdentifierId,
	@deviceId,
	@averagePower,
	@peakPower,
	@minimumY,
	@maximumY,
	@channelWidth
);", dbParameters)
					+ sample.Data.Sum(x => AddSweepElement((SweepDataElement)x, sampleId));

				// The stored sample takes its row's id, so a later update does not insert it again.
				if (sample is InterfererIdentifierSample storedSample)
					storedSample.ItsId = sampleId;

				return rowsAffected;
			}
		}

		/// <summary>
		/// Writes one width row linked to identifier id. The id comes from max(Id)+1 on the widths
		/// table.
		/// </summary>
		private int AddWidth(Int32 id, float width)
		{
			// This rejects only a width of exactly zero (positive or negative); a NaN width
			// passes.
			if (Math.Abs(width - 0.0) <= 0.0)
				throw new NullReferenceException("width");

			// id 0 is refused because identifier ids start above 0 when they are taken as max+1.
			if (id == 0)
				throw new ArgumentNullException("id");

			object sqlConnectionLock = ItsDatabaseConnection;

			lock (sqlConnectionLock)
			{
				Int32 rowsAffected = 0;
				Int32 widthId = SqlHelpers.GetMaxId(ItsDatabaseConnection, ItsDataPath, "InterfererIdentifierWidths", "Id") + 1;

				IList<DbParameter> dbParameters = new List<DbParameter>();

				dbParameters.Add(new SQLiteParameter("@width", width));
				dbParameters.Add(new SQLiteParameter("@id", widthId));
				dbParameters.Add(new SQLiteParameter("@interfererIdentifierId", id));

				return rowsAffected + SqlHelpers.ExecuteNonQuery(ItsDatabaseConnection, ItsDataPath, @"INSERT INTO '__DATABASE__'.InterfererIdentifierWidths
(
	Id,
	InterfererIdentifierId,
	Width
)
VALUES
(
	@id,
	@interfererIdentifierId,
	@width
);", dbParameters);
			}
		}

		/// <summary>
		/// Inserts the device once under its own id. A device that is already stored is left
		/// unchanged and yields 0.
		/// </summary>
		private Int32 AddDevice(IDevice device)
		{
			if (device == null)
				throw new ArgumentNullException("device");

			// A null id does not match 0 and gets past this check; HasDevice then rejects it.
			if (device.Id == 0)
				throw new ArgumentOutOfRangeException("device", "Device isn't initialized - can't add to data store");

			if (String.IsNullOrEmpty(device.RadioType))
				throw new ArgumentOutOfRangeException("device", "Device radio type isn't set");

			if (Math.Abs(device.ChannelWidth - 0.0) < Double.Epsilon)
				throw new ArgumentOutOfRangeException("device", "Device channel width is unreasonably small");

			if (Math.Abs(device.DutyCycle - 0.0) < Double.Epsilon)
				throw new ArgumentOutOfRangeException("device", "Device duty-cycle is unreasonably small");

			Int32 rowsAffected = 0;

			object sqlConnectionLock = ItsDatabaseConnection;

			lock (sqlConnectionLock)
			{
				// An existing row is not updated, so later changes to radio type, width or duty
				// cycle are not stored.
				if (HasDevice(device))
				{
					rowsAffected = 0;
					return rowsAffected;
				}

				IList<DbParameter> dbParameters = new List<DbParameter>();

				dbParameters.Add(new SQLiteParameter("@id", device.Id.Value));
				dbParameters.Add(new SQLiteParameter("@radioType", DbType.String) { Value = device.RadioType });
				dbParameters.Add(new SQLiteParameter("@channelWidth", DbType.Single) { Value = device.ChannelWidth });
				dbParameters.Add(new SQLiteParameter("@dutyCycle", DbType.Single) { Value = device.DutyCycle });
				rowsAffected = SqlHelpers.ExecuteNonQuery(ItsDatabaseConnection, ItsDataPath, @"INSERT INTO '__DATABASE__'.Devices
(
	id,
	RadioType,
	ChannelWidth,
	DutyCycle
)
VALUES
(
	@id,
	@radioType,
	@channelWidth,
	@dutyCycle
)", dbParameters);
			}

			return rowsAffected;
		}

		/// <summary>
		/// Writes one sweep element as a BLOB with its timestamp, linked to sampleId, and returns
		/// the affected row count.
		/// </summary>
		private Int32 AddSweepElement(SweepDataElement element, int sampleId)
		{
			if (element == null)
				throw new ArgumentNullException("element");

			if (element.Count == 0)
				throw new ArgumentOutOfRangeException("element", "Sweep element contains no data");

			// A default DateTime counts as "no timestamp".
			if (element.Timestamp == new DateTime())
				throw new ArgumentOutOfRangeException("element", "A timestamp is necessary in order to save a sweep element");

			if (sampleId <= 0)
				throw new ArgumentOutOfRangeException("sampleId", "sampleId must be greater than zero");

			Int32 rowsAffected;

			object sqlConnectionLock = ItsDatabaseConnection;

			lock (sqlConnectionLock)
			{
				const String sqlQuery =
@"INSERT INTO '__DATABASE__'.'SweepElements'
(
	Id,
	SampleId,
	Data,
	Timestamp
)
VALUES
(
	@id,
	@sampleId,
	@data,
	@timestamp
)";
				IList<DbParameter> dbParameters = new List<DbParameter>();
				Int32 elementId = SqlHelpers.GetMaxId(ItsDatabaseConnection, ItsDataPath, "SweepElements", "Id") + 1;

				dbParameters.Add(new SQLiteParameter("@data", DbType.Binary) { Value = element.ToArray() });
				dbParameters.Add(new SQLiteParameter("@id", elementId));
				dbParameters.Add(new SQLiteParameter("@sampleId", DbType.Int32) { Value = sampleId });
				// GetSweeps reads this column back with ConvertUInt64ToDateTime, so the two
				// conversions in SqlHelpers must stay matched.
				dbParameters.Add(new SQLiteParameter("@timestamp", DbType.UInt64) { Value = SqlHelpers.ConvertDateTimeToUInt64(element.Timestamp) });

				rowsAffected = SqlHelpers.ExecuteNonQuery(ItsDatabaseConnection, ItsDataPath, sqlQuery, dbParameters);
			}

			return rowsAffected;
		}

		/// <summary>
		/// If the id has no row, a category carrying only that id is returned, with Name and Color
		/// at their defaults.
		/// </summary>
		private IInterfererCategory GetInterfererCategory(Int32 id)
		{
			object sqlConnectionLock = ItsDatabaseConnection;
			DbDataReader reader = null;

			IInterfererCategory category = new InterfererCategory(id);

			lock (sqlConnectionLock)
			{
				const String sqlQuery = "SELECT * FROM '__DATABASE__'.InterfererCategories WHERE Id=@categoryId";

				try
				{
					IList<DbParameter> dbParameters = new List<DbParameter>();
					dbParameters.Add(new SQLiteParameter("@categoryId", id));

					reader = SqlHelpers.ExecuteQuery(ItsDatabaseConnection, ItsDataPath, sqlQuery, dbParameters);

					while (reader.Read())
					{
						InterfererCategory newCategory = new InterfererCategory(Convert.ToInt32(reader["Id"], CultureInfo.InvariantCulture))
						{
							Name = reader["Name"].ToString(),
							Color = Convert.ToUInt32(reader["Color"], CultureInfo.InvariantCulture)
						};

						category = newCategory;
					}
				}
				finally
				{
					if (reader != null) reader.Close();
				}
			}

			return category;
		}

		/// <summary>
		/// Base schema written to a new file. The widths table and the SampleId index are not part
		/// of it; the upgrade steps add them.
		/// </summary>
		private static String GetCreateTablesSql()
		{
			return @"CREATE TABLE '__DATABASE__'.InterfererCategories
(
	Id INTEGER PRIMARY KEY,
	Name TEXT,
	Color INTEGER
);
CREATE TABLE '__DATABASE__'.InterfererIdentifiers
(
	Id INTEGER PRIMARY KEY,
	Name TEXT,
	Description BLOB,
	Color REAL,
	CategoryId INTEGER,
	InterfererConfidenceScore REAL,
	Centers TEXT,
	SampleCountMin REAL,
	SampleCountMax REAL,
	SweepsSeen REAL,
	DetectionThreshold REAL
);
CREATE TABLE '__DATABASE__'.InterfererIdentifierSamples
(
	Id INTEGER PRIMARY KEY,
	InterfererIdentifierId INTEGER,
	DeviceId INTEGER,
	AveragePower REAL,
	PeakPower REAL,
	MinimumY REAL,
	MaximumY REAL,
	ChannelWidth REAL
);
CREATE TABLE '__DATABASE__'.Devices
(
	Id INTEGER PRIMARY KEY,
	RadioType TEXT,
	ChannelWidth REAL,
	DutyCycle REAL
);
CREATE TABLE '__DATABASE__'.SweepElements
(
	Id INTEGER PRIMARY KEY,
	SampleId INTEGER,
	Data BLOB,
	Timestamp INTEGER
);";
		}

		/// <summary>
		/// Id 0 is refused. An id with no row returns a Device built with its parameterless
		/// constructor.
		/// </summary>
		private Device GetDevice(Int32 id)
		{
			if (id == 0)
				throw new ArgumentOutOfRangeException("identifier", "Must pass in a valid identifier!");

			object sqlConnectionLock = ItsDatabaseConnection;
			DbDataReader reader = null;

			Device device = new Device();

			lock (sqlConnectionLock)
			{
				const String sqlQuery = "SELECT * FROM '__DATABASE__'.Devices WHERE Id=@id";

				try
				{
					IList<DbParameter> dbParameters = new List<DbParameter>();
					dbParameters.Add(new SQLiteParameter("@id", id));

					reader = SqlHelpers.ExecuteQuery(ItsDatabaseConnection, ItsDataPath, sqlQuery, dbParameters);

					while (reader.Read())
					{
						Device currentDevice = new Device(Convert.ToInt32(reader["Id"], CultureInfo.InvariantCulture))
						{
							RadioType = reader["RadioType"].ToString(),
							ChannelWidth = Convert.ToSingle(reader["ChannelWidth"], CultureInfo.InvariantCulture),
							DutyCycle = Convert.ToSingle(reader["DutyCycle"], CultureInfo.InvariantCulture)
						};

						device = currentDevice;
					}
				}
				finally
				{
					if (reader != null) reader.Close();
				}
			}

			return device;
		}

		/// <summary>
		/// Appends every stored width for the identifier through AddWidth on the object; nothing
		/// already in it is cleared first.
		/// </summary>
		private void PopulateIdentifierWidths(IInterfererIdentifier identifier)
		{
			if (identifier == null)
				throw new ArgumentNullException("identifier");

			if (identifier.Id == null)
				throw new NullReferenceException("identifier");

			object sqlConnectionLock = ItsDatabaseConnection;

			lock (sqlConnectionLock)
			{
				DbDataReader reader = null;
				const String sqlQuery = "SELECT * FROM '__DATABASE__'.InterfererIdentifierWidths WHERE InterfererIdentifierId=@id;";

				try
				{
					IList<DbParameter> dbParameters = new List<DbParameter>();
					dbParameters.Add(new SQLiteParameter("@id", identifier.Id.Value));

					reader = SqlHelpers.ExecuteQuery(ItsDatabaseConnection, ItsDataPath, sqlQuery, dbParameters);

					while (reader.Read())
						identifier.AddWidth(Convert.ToSingle(reader["Width"], CultureInfo.InvariantCulture));
				}
				finally
				{
					if (reader != null) reader.Close();
				}
			}
		}

		/// <summary>
		/// Rebuilds each stored sample, including its device and sweep elements, and adds it to the
		/// identifier. Loading the same identifier object twice would add the samples twice.
		/// </summary>
		private void PopulateIdentifierSamples(IInterfererIdentifier identifier)
		{
			if (identifier == null)
				throw new ArgumentNullException("identifier");

			if (identifier.Id == null)
				throw new NullReferenceException("identifier");

			object sqlConnectionLock = ItsDatabaseConnection;

			lock (sqlConnectionLock)
			{
				DbDataReader reader = null;
				const String sqlQuery = "SELECT * FROM '__DATABASE__'.InterfererIdentifierSamples WHERE InterfererIdentifierId=@id;";

				try
				{
					IList<DbParameter> dbParameters = new List<DbParameter>();
					dbParameters.Add(new SQLiteParameter("@id", identifier.Id.Value));

					reader = SqlHelpers.ExecuteQuery(ItsDatabaseConnection, ItsDataPath, sqlQuery, dbParameters);

					while (reader.Read())
					{
						InterfererIdentifierSample newSample = new InterfererIdentifierSample(Convert.ToInt32(reader["Id"], CultureInfo.InvariantCulture));

						newSample.Device = GetDevice(Convert.ToInt32(reader["DeviceId"], CultureInfo.InvariantCulture));
						newSample.AveragePower = Convert.ToSingle(reader["AveragePower"], CultureInfo.InvariantCulture);
						newSample.PeakPower = Convert.ToSingle(reader["PeakPower"], CultureInfo.InvariantCulture);
						newSample.MinimumY = Convert.ToSingle(reader["MinimumY"], CultureInfo.InvariantCulture);
						newSample.MaximumY = Convert.ToSingle(reader["MaximumY"], CultureInfo.InvariantCulture);
						newSample.ChannelWidth = Convert.ToSingle(reader["ChannelWidth"], CultureInfo.InvariantCulture);

						// The sample constructed from the row id has a non-null Id, so .Value is
						// safe here.
						newSample.Data = GetSweeps(newSample.Id.Value);
						identifier.AddSample(newSample);
					}
				}
				finally
				{
					if (reader != null) reader.Close();
				}
			}
		}

		/// <summary>
		/// Loads all sweep elements for a sample. Any exception is logged and the elements read so
		/// far are returned, so a failure shows up as missing data rather than an error.
		/// </summary>
		private List<SweepDataElement> GetSweeps(long sampleId)
		{
			object sqlConnectionLock = ItsDatabaseConnection;
			DbDataReader reader = null;

			List<SweepDataElement> sweeps = new List<SweepDataElement>();

			try
			{
				lock (sqlConnectionLock)
				{
					const String sqlQuery = "SELECT * FROM '__DATABASE__'.'SweepElements' WHERE SampleId=@sampleId;";

					try
					{
						IList<DbParameter> dbParameters = new List<DbParameter>();
						dbParameters.Add(new SQLiteParameter("@sampleId", sampleId));

						reader = SqlHelpers.ExecuteQuery(ItsDatabaseConnection, ItsDataPath, sqlQuery, dbParameters);

						while (reader.Read())
						{
							// The element is rebuilt from the stored bytes and timestamp, always
							// typed as a sweep and with null as the last argument.
							SweepDataElement currentSample = new SweepDataElement((byte[])reader["Data"], SqlHelpers.ConvertUInt64ToDateTime(Convert.ToUInt64(reader["Timestamp"], CultureInfo.InvariantCulture)),
								RalnoVan.Model.Interface.DataElementType.Sweep, null);

							sweeps.Add(currentSample);
						}
					}
					finally
					{
						if (reader != null) reader.Close();
					}
				}
			}
			catch (Exception e)
			{
				Trace.TraceError("GetSweeps- Failed to update interferer identifiers HaveSeenH[{0}].", e.Message);
			}

			return sweeps;
		}

		/// <summary>
		/// Checks the Devices table for the device's id. A device without an id throws instead of
		/// being reported as absent.
		/// </summary>
		private bool HasDevice(IDevice device)
		{
			Int64? id = device.Id;

			if (id == null)
				throw new ArgumentOutOfRangeException("device", "Cannot lookup device's id, since the device isn't initialized!");
			return SqlHelpers.Exists(ItsDatabaseConnection, ItsDataPath, "Devices", device.Id.Value);
		}

		/// <summary>
		/// Order: tables, then the version table, then the categories that identifiers point to
		/// through CategoryId.
		/// </summary>
		private void CreateNewDatabase()
		{
			StringBuilder sqlQuery = new StringBuilder();

			sqlQuery.Append(GetCreateTablesSql());
			SqlHelpers.ExecuteNonQuery(ItsDatabaseConnection, ItsDataPath, sqlQuery.ToString(), null);
			CreateVersionTable();
			AddDefaultCategories();
		}

		private void AddDefaultCategories()
		{
			IList<IInterfererCategory> defaultCategories = InterfererCategory.DefaultCategories;

			if (defaultCategories == null)
				return;

			StringBuilder sqlQuery = new StringBuilder();
			IList<DbParameter> dbParameters = new List<DbParameter>();

			for (int i = 0; i < InterfererCategory.DefaultCategories.Count; i++)
			{
				IInterfererCategory category = InterfererCategory.DefaultCategories[i];

				sqlQuery.AppendLine(String.Format("INSERT INTO '__DATABASE__'.InterfererCategories (Id, Color, Name) VALUES (@id{0}, @color{0}, @name{0})", i));
				sqlQuery.AppendLine(";");
				dbParameters.Add(new SQLiteParameter("@id" + i.ToString(), category.Id.Value));
				dbParameters.Add(new SQLiteParameter("@color" + i.ToString(), category.Color));
				dbParameters.Add(new SQLiteParameter("@name" + i.ToString(), category.Name));
			}

			SqlHelpers.ExecuteNonQuery(ItsDatabaseConnection, ItsDataPath, sqlQuery.ToString(), dbParameters);
		}

		private void CreateVersionTable()
		{
			StringBuilder sqlQuery = new StringBuilder();

			sqlQuery.Append("CREATE TABLE '__DATABASE__'.Versions (");
			// The column name becomes "VERSION"; the invariant culture keeps the upper-casing the
			// same under every system locale.
			sqlQuery.Append("version".ToUpper(CultureInfo.InvariantCulture) + " TEXT);");
			sqlQuery.Append("INSERT INTO '__DATABASE__'.Versions ");
			sqlQuery.Append("VALUES ('1');");
			SqlHelpers.ExecuteNonQuery(ItsDatabaseConnection, ItsDataPath, sqlQuery.ToString(), null);
		}

		/// <summary>
		/// Deletes every width row of the identifier by foreign key and returns the count.
		/// </summary>
		private Int32 RemoveInterfererIdentifierWidths(IInterfererIdentifier identifier)
		{
			if (identifier == null)
				throw new ArgumentNullException("identifier");

			if (identifier.Id == null)
				throw new ArgumentOutOfRangeException("identifier", "Interferer identifier has no identification number");

			object sqlConnectionLock = ItsDatabaseConnection;

			lock (sqlConnectionLock)
			{
				Int32 rowsPurged = 0;
				IList<DbParameter> dbParameters = new List<DbParameter>();

				dbParameters.Add(new SQLiteParameter("@id", identifier.Id.Value));

				return rowsPurged + SqlHelpers.ExecuteNonQuery(ItsDatabaseConnection, ItsDataPath, "DELETE FROM '__DATABASE__'.InterfererIdentifierWidths WHERE InterfererIdentifierId=@id", dbParameters);
			}
		}

		/// <summary>
		/// Removes sweep elements per in-memory sample before the sample rows, since the elements
		/// are found through each sample's id.
		/// </summary>
		private Int32 RemoveInterfererIdentifierSamples(IInterfererIdentifier identifier)
		{
			if (identifier == null)
				throw new ArgumentNullException("identifier");

			if (identifier.Id == null)
				throw new ArgumentOutOfRangeException("identifier", "Interferer identifier has no identification number");

			object sqlConnectionLock = ItsDatabaseConnection;

			lock (sqlConnectionLock)
			{
				Int32 rowsPurged = 0;

				foreach (IInterfererIdentifierSample sample in identifier.Samples)
					rowsPurged += RemoveSampleSweepElements(sample);

				IList<DbParameter> dbParameters = new List<DbParameter>();

				dbParameters.Add(new SQLiteParameter("@id", identifier.Id.Value));

				rowsPurged += SqlHelpers.ExecuteNonQuery(ItsDatabaseConnection, ItsDataPath, "DELETE FROM '__DATABASE__'.InterfererIdentifierSamples WHERE InterfererIdentifierId=@id", dbParameters);

				return rowsPurged;
			}
		}

		/// <summary>
		/// Deletes all sweep elements whose SampleId is this sample's id.
		/// </summary>
		private Int32 RemoveSampleSweepElements(IInterfererIdentifierSample sample)
		{
			if (sample == null)
				throw new ArgumentNullException("sample");

			if (sample.Id == null)
				throw new ArgumentOutOfRangeException("sample", "Sample is not saved to database - can't remove sweep elements");

			object sqlConnectionLock = ItsDatabaseConnection;

			lock (sqlConnectionLock)
			{
				IList<DbParameter> dbParameters = new List<DbParameter>();

				dbParameters.Add(new SQLiteParameter("@sampleId", sample.Id.Value));

				return SqlHelpers.ExecuteNonQuery(ItsDatabaseConnection, ItsDataPath, "DELETE FROM '__DATABASE__'.'SweepElements' WHERE SampleId=@sampleId", dbParameters);
			}
		}

		/// <summary>
		/// Version 1 → 2: adds the widths table. IF NOT EXISTS keeps a repeated run harmless.
		/// </summary>
		private void UpgradeFromVersionOne()
		{
			SqlHelpers.ExecuteNonQuery(ItsDatabaseConnection, ItsDataPath, @"CREATE TABLE IF NOT EXISTS '__DATABASE__'.InterfererIdentifierWidths
(
	Id INTEGER PRIMARY KEY,
	InterfererIdentifierId INTEGER,
	Width REAL
);", null);
			SqlHelpers.SetSchemaVersion(ItsDatabaseConnection, ItsDataPath, "2");
		}

		/// <summary>
		/// Version 2 → 3: indexes SweepElements.SampleId, the column that GetSweeps and
		/// RemoveSampleSweepElements filter on.
		/// </summary>
		private void UpgradeFromVersionTwo()
		{
			SqlHelpers.ExecuteNonQuery(ItsDatabaseConnection, ItsDataPath, "CREATE INDEX IF NOT EXISTS '__DATABASE__'.SweepElementsSampleId ON SweepElements (SampleId);", null);
			SqlHelpers.SetSchemaVersion(ItsDatabaseConnection, ItsDataPath, "3");
		}

		#endregion
	}
}
