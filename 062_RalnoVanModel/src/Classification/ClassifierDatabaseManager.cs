/*
 * Stores and loads classifiers, together with their samples, sweeps, devices, categories and
 * legacy frequencies, in one of two local SQLite database files chosen at construction. The
 * constructor picks the file, obtains a DatabaseConnection from the Ninject kernel and sets its
 * password. It runs the table-creation commands when the file is absent and an upgrade step when
 * the stored version matches one fixed value. Public methods validate their arguments, take the
 * connection's ItsQueryLock and issue commands; writes nest from classifier to sample to device
 * and sweep rows inside one shared transaction. Readers rebuild domain objects row by row and fill
 * in categories, samples, devices and legacy frequencies through further lookups, while new
 * primary keys are one more than the current table maximum.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RalnoVan.Diagnostics;
using RalnoVan.Diagnostics.IoC;
using RalnoVan.Model.Classification.Domain;
using RalnoVan.Model.Persistence;
using RalnoVan.WiSpy;
using Ninject;

namespace RalnoVan.Model.Classification
{
    using DatabaseConnection = RalnoVan.Model.Persistence.DatabaseConnection;
    using Device = RalnoVan.Model.Classification.Domain.Device;
    /// <summary>
    /// Each instance works on one database file for its whole lifetime, and every method takes the
    /// ItsQueryLock of its connection before touching the database.
    /// </summary>
    public class ClassifierDatabaseManager
    {
        /// <summary>
        /// Selects which of the two database files an instance works on; the constructor maps each
        /// value to a static path and rejects any other value.
        /// </summary>
        public enum ClassifierDatabase
        {
            Customer = 0,
            Provided = 1
        }

        /// <summary>
        /// Set once by the static constructor and shared by every instance; the public static
        /// properties expose them, so callers can find the files without creating an instance.
        /// </summary>
        private static readonly string itsCustomerClassifierDatabasePath;
        private static readonly string itsProvidedClassifierDatabasePath;
        /// <summary>
        /// Path chosen in the constructor; every query of this instance passes it to the
        /// connection, which receives the path on each call.
        /// </summary>
        private readonly string itsDatabasePath;
        private readonly Logger itsLog;

        /// <summary>
        /// Order matters: the connection must exist and carry the password before the file check,
        /// table creation and version query, because each of those goes through it. A missing file
        /// gets its tables first, so the version read afterwards comes from the new file.
        /// </summary>
        public ClassifierDatabaseManager(ClassifierDatabase database)
        {
            // Created before anything else so that handlers can attach to it;
            // SaveOrUpdateClassifier raises it when a save fails with an SQLite error.
            this.NotifyUserEvent = new RegisteredEventHandler<ErrorMessageEventArgs>();
            this.itsLog = new Logger(this);
            switch (database)
            {
                case ClassifierDatabase.Customer:
                    this.itsDatabasePath = ItsCustomerClassifierDatabasePath;
                    break;
                case ClassifierDatabase.Provided:
                    this.itsDatabasePath = ItsProvidedClassifierDatabasePath;
                    break;
                default:
                    // Reached only for a value cast from an integer other than 0 or 1.
                    throw new ArgumentOutOfRangeException(a.c.ah(10784));
            }

            // The connection comes from the shared dependency-injection kernel, so whether
            // instances share one connection object depends on how the kernel binds
            // DatabaseConnection.
            this.ItsDatabaseConnection = DependencyInjection.Instance.ItsKernel.Get<DatabaseConnection>();
            this.ItsDatabaseConnection.SetDatabasePassword(this.ItsDatabasePassword);

            // File.Exists runs before any command touches the path, so a fresh file gets its
            // tables here, and an existing file is never re-created.
            if (!File.Exists(this.itsDatabasePath))
            {
                this.CreateTables();
            }

            string version = this.ItsDatabaseConnection.GetDatabaseVersion(this.ItsDatabasePath);
            // Only this one stored version is upgraded; any other value, including the version
            // written by the upgrade, skips the conversion.
            if (version == a.c.ah(25860))
            {
                this.Convert1_0To1_1();
            }
        }

        /// <summary>
        /// Raised with a user-facing message when a save fails with an SQLiteException; in that
        /// case the failure is reported through this event rather than as an exception.
        /// </summary>
        public RegisteredEventHandler<ErrorMessageEventArgs> NotifyUserEvent;
        private DatabaseConnection itsDatabaseConnection;

        /// <summary>
        /// Both file paths are built once per process from the parent of
        /// Application.LocalUserAppDataPath, so they sit one folder above that per-user directory
        /// and are identical for every instance.
        /// </summary>
        static ClassifierDatabaseManager()
        {
            itsCustomerClassifierDatabasePath = Path.GetDirectoryName(Application.LocalUserAppDataPath) + Path.DirectorySeparatorChar + a.c.ah(25867);
            itsProvidedClassifierDatabasePath = Path.GetDirectoryName(Application.LocalUserAppDataPath) + Path.DirectorySeparatorChar + a.c.ah(25906);
        }

        public static string ItsCustomerClassifierDatabasePath
        {
            get
            {
                return itsCustomerClassifierDatabasePath;
            }
        }

        private string ItsDatabasePath
        {
            get
            {
                return this.itsDatabasePath;
            }
        }

        /// <summary>
        /// Protected and settable, so a derived class can replace the connection; every method
        /// reads it through this property.
        /// </summary>
        protected DatabaseConnection ItsDatabaseConnection
        {
            get
            {
                return this.itsDatabaseConnection;
            }

            set
            {
                this.itsDatabaseConnection = value;
            }
        }

        /// <summary>
        /// Returns a fixed value; the constructor passes it to the connection before any other
        /// database call.
        /// </summary>
        protected string ItsDatabasePassword
        {
            get
            {
                return a.c.ah(11404);
            }
        }

        private Logger ItsLog
        {
            get
            {
                return this.itsLog;
            }
        }

        public static string ItsProvidedClassifierDatabasePath
        {
            get
            {
                return itsProvidedClassifierDatabasePath;
            }
        }

        /// <summary>
        /// Delegates to SaveOrUpdateClassifier with its own command text. The add and update paths
        /// differ only in that text and in whether the classifier already has an id, which decides
        /// how the key is chosen.
        /// </summary>
        public long AddClassifier(Classifier classifier)
        {
            return this.SaveOrUpdateClassifier(classifier, a.c.ah(11465));
        }

        /// <summary>
        /// The owning classifier must already be stored and have an id, because the sample row is
        /// keyed to it. Returns the rows SampleAdd wrote: the device row if it was new, the sample
        /// row and one row per sweep.
        /// </summary>
        public int AddSample(ClassifierSample sample)
        {
            if (!sample.ItsClassifier.ItsId.HasValue)
            {
                throw new ArgumentOutOfRangeException(a.c.ah(11925), a.c.ah(11938));
            }

            return this.SampleAdd(sample.ItsClassifier.ItsId.Value, sample);
        }

        public IList<ClassifierCategory> GetAllCategories()
        {
            // C# lock is re-entrant on the same thread, so the methods here that call each other
            // while holding ItsQueryLock do not block themselves.
            lock (this.ItsDatabaseConnection.ItsQueryLock)
            {
                List<ClassifierCategory> ret = new List<ClassifierCategory>();

                System.Data.SQLite.SQLiteDataReader rSql = this.ItsDatabaseConnection.GetReader(this.ItsDatabasePath, a.c.ah(12013));
                // An empty table yields an empty list, not null.
                while (rSql.Read())
                {
                    ClassifierCategory category = new ClassifierCategory(Convert.ToInt32(rSql[a.c.ah(12090)])) { ItsName = rSql[a.c.ah(9197)].ToString(), ItsUserVisibleFlag = Convert.ToBoolean(rSql[a.c.ah(12095)]) };
                    ret.Add(category);
                }

                rSql.Close();
                return ret;
            }
        }

        /// <summary>
        /// For each row this resolves the category with a separate query and then fills samples and
        /// legacy frequencies, so one call issues several queries per classifier while the outer
        /// reader stays open.
        /// </summary>
        public IList<Classifier> GetAllClassifiers()
        {
            lock (this.ItsDatabaseConnection.ItsQueryLock)
            {
                List<Classifier> ret = new List<Classifier>();

                System.Data.SQLite.SQLiteDataReader rSql = this.ItsDatabaseConnection.GetReader(this.ItsDatabasePath, a.c.ah(12110));
                while (rSql.Read())
                {
                    Classifier classifier = new Classifier(Convert.ToInt32(rSql[a.c.ah(12090)]))
                    {
                        // The enabled flag is stored as text and compared after upper-casing, so
                        // it matches regardless of stored letter case; any other text reads as
                        // disabled.
                        ItsLine = (byte[])rSql[a.c.ah(12384)],
                        ItsScaleMhz = Convert.ToSingle(rSql[a.c.ah(12409)]),
                        ItsName = rSql[a.c.ah(9197)].ToString(),
                        ItsEnabledFlag = rSql[a.c.ah(12444)].ToString().ToUpper() == a.c.ah(12459),
                        ItsConfidence = Convert.ToInt32(rSql[a.c.ah(12468)]),
                        ItsCategory = this.ItsCategoryGet(Convert.ToInt32(rSql[a.c.ah(12489)])),
                        ItsMinUtilization = Convert.ToSingle(rSql[a.c.ah(12512)]),
                        ItsMaxUtilization = Convert.ToSingle(rSql[a.c.ah(12547)])
                    };
                    // Samples and legacy frequencies are looked up only when the classifier has an
                    // id, because both helpers throw without one.
                    if (classifier.ItsId != null)
                    {
                        this.SamplesGetAll(classifier);
                        this.DeviceLegacyFrequenciesGetAll(classifier);
                    }

                    ret.Add(classifier);
                }

                rSql.Close();
                return ret;
            }
        }

        /// <summary>
        /// Returns an empty Classifier built without an id when no row matches; if several rows
        /// match, the last one read wins. The id is appended to the command text, not passed as a
        /// parameter.
        /// </summary>
        public Classifier GetClassifier(long id)
        {
            lock (this.ItsDatabaseConnection.ItsQueryLock)
            {
                Classifier ret = new Classifier();

                string query = a.c.ah(12582) + id;
                System.Data.SQLite.SQLiteDataReader rSql = this.ItsDatabaseConnection.GetReader(this.ItsDatabasePath, query);
                while (rSql.Read())
                {
                    Classifier classifier = new Classifier(Convert.ToInt32(rSql[a.c.ah(12090)]))
                    {
                        ItsLine = (byte[])rSql[a.c.ah(12384)],
                        ItsScaleMhz = Convert.ToSingle(rSql[a.c.ah(12409)]),
                        ItsName = rSql[a.c.ah(9197)].ToString(),
                        ItsEnabledFlag = rSql[a.c.ah(12444)].ToString().ToUpper() == a.c.ah(12459),
                        ItsConfidence = Convert.ToInt32(rSql[a.c.ah(12468)]),
                        ItsCategory = this.ItsCategoryGet(Convert.ToInt32(rSql[a.c.ah(12489)])),
                        ItsMinUtilization = Convert.ToSingle(rSql[a.c.ah(12512)]),
                        ItsMaxUtilization = Convert.ToSingle(rSql[a.c.ah(12547)])
                    };
                    if (classifier.ItsId != null)
                    {
                        this.SamplesGetAll(classifier);
                        this.DeviceLegacyFrequenciesGetAll(classifier);
                    }

                    ret = classifier;
                }

                rSql.Close();
                return ret;
            }
        }

        public Classifier GetClassifierByName(string classifierName)
        {
            // A null or empty name is rejected before any query is run.
            if (string.IsNullOrEmpty(classifierName))
            {
                throw new ArgumentOutOfRangeException(a.c.ah(12882));
            }

            lock (this.ItsDatabaseConnection.ItsQueryLock)
            {
                // The name is passed as a typed string parameter, so quotes in it need no
                // escaping.
                List<System.Data.SQLite.SQLiteParameter> parameters = new List<System.Data.SQLite.SQLiteParameter> { new System.Data.SQLite.SQLiteParameter(a.c.ah(12911), System.Data.DbType.String) { Value = classifierName } };
                // Looks up the id by name with a scalar query and then loads through
                // GetClassifier. A null scalar result becomes 0 through Convert.ToInt32, so
                // GetClassifier is then asked for id 0.
                return this.GetClassifier(Convert.ToInt32(this.ItsDatabaseConnection.ExecuteScalarQuery(this.ItsDatabasePath, a.c.ah(12922), parameters)));
            }
        }

        /// <summary>
        /// Runs a single fixed command under the lock, with no transaction and no arguments.
        /// </summary>
        public void RemoveAllSweeps()
        {
            lock (this.ItsDatabaseConnection.ItsQueryLock)
            {
                this.ItsDatabaseConnection.ExecuteNonQuery(this.ItsDatabasePath, a.c.ah(13017));
            }
        }

        /// <summary>
        /// Requires a stored classifier. Deletes its samples, then its legacy frequencies, then the
        /// classifier row, all in one transaction, and adds up the affected-row counts for the log
        /// entry.
        /// </summary>
        public void RemoveClassifier(Classifier classifier)
        {
            if (classifier == null)
            {
                throw new ArgumentNullException(a.c.ah(13068));
            }

            if (classifier.ItsId == null)
            {
                throw new ArgumentOutOfRangeException(a.c.ah(13068), a.c.ah(13089));
            }

            lock (this.ItsDatabaseConnection.ItsQueryLock)
            {
                // Only an SQLiteException inside the try is rolled back, logged and rethrown;
                // other exception types propagate without a rollback or a commit.
                this.ItsDatabaseConnection.BeginTransaction(this.ItsDatabasePath);
                int count = 0;
                try
                {
                    // remove samples
                    count += this.SamplesRemove(classifier);

                    // remove legacy frequencies
                    count += this.DeviceLegacyFrequenciesRemove(classifier);

                    List<System.Data.SQLite.SQLiteParameter> parameters = new List<System.Data.SQLite.SQLiteParameter> { new System.Data.SQLite.SQLiteParameter(a.c.ah(3835), (int)classifier.ItsId) };
                    count += this.ItsDatabaseConnection.ExecuteNonQuery(this.ItsDatabasePath, a.c.ah(13114), parameters);
                }
                catch (System.Data.SQLite.SQLiteException e)
                {
                    this.ItsDatabaseConnection.RollbackTransaction(this.ItsDatabasePath);
                    this.ItsLog.Warn(e);
                    throw;
                }

                // The commit and the log entry happen only after all three deletions succeed. The
                // logged number is the sum, e.g. counts of 3, 1 and 1 log 5.
                this.ItsDatabaseConnection.CommitTransaction(this.ItsDatabasePath);
                this.ItsLog.Warn(a.c.ah(13189) + classifier.ItsName + a.c.ah(13214) + count + a.c.ah(13257));
            }
        }

        public long UpdateClassifier(Classifier classifier)
        {
            return this.SaveOrUpdateClassifier(classifier, a.c.ah(13298));
        }

        /// <summary>
        /// Validates the classifier and then writes it, plus any new child rows, inside one
        /// transaction. An id of -1 is rejected and a null id means a new record. At least one
        /// sample or legacy frequency, a positive scale, a non-empty line and a name are required.
        /// </summary>
        protected long SaveOrUpdateClassifier(Classifier classifier, string sqlQuery)
        {
            if (classifier == null)
            {
                throw new ArgumentNullException(a.c.ah(13068));
            }

            if (classifier.ItsId != null && classifier.ItsId == -1)
            {
                throw new ArgumentOutOfRangeException(a.c.ah(13068), a.c.ah(13766));
            }

            if (classifier.ItsScaleMhz <= 0)
            {
                throw new ArgumentOutOfRangeException(a.c.ah(13068), a.c.ah(13851));
            }

            if ((classifier.ItsSamples == null || classifier.ItsSamples.Count == 0) && (classifier.ItsLegacyFrequencies == null || classifier.ItsLegacyFrequencies.Count == 0))
            {
                throw new ArgumentOutOfRangeException(a.c.ah(13068), a.c.ah(13908));
            }

            if (classifier.ItsLine == null || classifier.ItsLine.Length == 0)
            {
                throw new ArgumentOutOfRangeException(a.c.ah(13068), a.c.ah(14003));
            }

            if (string.IsNullOrEmpty(classifier.ItsName))
            {
                throw new ArgumentOutOfRangeException(a.c.ah(13068), a.c.ah(14048));
            }

            lock (this.ItsDatabaseConnection.ItsQueryLock)
            {
                int count = 0;
                try
                {
                    this.ItsDatabaseConnection.BeginTransaction(this.ItsDatabasePath);

                    // determine primary key
                    int classifierPk;
                    // A new classifier gets one more than the current highest key, e.g. a highest
                    // key of 7 gives 8, and an existing one keeps its id. The key is computed
                    // inside the transaction and under the lock, so two saves through this lock
                    // cannot pick the same value.
                    if (classifier.ItsId == null)
                    {
                        classifierPk = this.ItsDatabaseConnection.GetMaxTableFieldValue(this.ItsDatabasePath, a.c.ah(14089), a.c.ah(12090)) + 1;
                    }
                    else
                    {
                        classifierPk = (int)classifier.ItsId;
                    }

                    // The category id is cast straight to int, so the classifier must carry a
                    // category that has an id, or the cast throws. The enabled flag is written as
                    // one of two fixed texts, which the readers compare after upper-casing.
                    List<System.Data.SQLite.SQLiteParameter> parameters = new List<System.Data.SQLite.SQLiteParameter>
                    {
                        new System.Data.SQLite.SQLiteParameter(a.c.ah(3835), classifierPk), 
                        new System.Data.SQLite.SQLiteParameter(a.c.ah(12911), System.Data.DbType.String) { Value = classifier.ItsName }, 
                        new System.Data.SQLite.SQLiteParameter(a.c.ah(14110), System.Data.DbType.Binary, 20) { Value = classifier.ItsLine }, 
                        new System.Data.SQLite.SQLiteParameter(a.c.ah(14121), System.Data.DbType.Double) { Value = classifier.ItsScaleMhz }, 
                        new System.Data.SQLite.SQLiteParameter(a.c.ah(14134), System.Data.DbType.Int32) { Value = (int)classifier.ItsCategory.ItsId }, 
                        new System.Data.SQLite.SQLiteParameter(a.c.ah(14153), System.Data.DbType.Double) { Value = classifier.ItsConfidence }, 
                        new System.Data.SQLite.SQLiteParameter(a.c.ah(14176), System.Data.DbType.String) { Value = classifier.ItsEnabledFlag ? a.c.ah(14204) : a.c.ah(14193) }, 
                        new System.Data.SQLite.SQLiteParameter(a.c.ah(14213), System.Data.DbType.Double) { Value = classifier.ItsMinUtilization }, 
                        new System.Data.SQLite.SQLiteParameter(a.c.ah(14232), System.Data.DbType.Double) { Value = classifier.ItsMaxUtilization }
                    };
                    count += this.ItsDatabaseConnection.ExecuteNonQuery(this.ItsDatabasePath, sqlQuery, parameters);
                    // Child rows are written only when the classifier command affected exactly one
                    // row; with zero rows nothing else is saved, and the transaction is still
                    // committed.
                    if (count == 1)
                    {
                        // The lambdas below capture this copy of the key and pass it to each
                        // SampleAdd and DeviceLegacyFrequencyAdd call.
                        int classifierPkTemp = classifierPk;

                        // save samples
                        Func<ClassifierSample, int> addSample = sample => this.SampleAdd(classifierPkTemp, sample);
                        // Only samples without an id are inserted, so an update adds newly
                        // attached samples and leaves stored ones alone. SampleAdd sees the open
                        // transaction and joins it instead of starting its own, and Sum adds up
                        // the rows each call wrote.
                        count += classifier.ItsSamples.ToList().FindAll(m => !m.ItsId.HasValue).Sum(addSample);

                        // Legacy frequencies are written only for a classifier that had no id on
                        // entry; an update never adds them.
                        if (!classifier.ItsId.HasValue)
                        {
                            // save legacy frequencies
                            Func<float, int> addLegacyFrequency = frequency => this.DeviceLegacyFrequencyAdd(classifierPkTemp, frequency);
                            count += classifier.ItsLegacyFrequencies.Sum(addLegacyFrequency);
                        }
                    }
                }
                catch (System.Data.SQLite.SQLiteException e)
                {
                    // On an SQLite failure the transaction is rolled back, the error is logged and
                    // the user is told through NotifyUserEvent. The method then returns the rows
                    // counted before the failure instead of throwing, even though those rows were
                    // rolled back.
                    this.ItsDatabaseConnection.RollbackTransaction(this.ItsDatabasePath);
                    this.ItsLog.Warn(e.Message);
                    this.NotifyUserEvent.Raise(this, new ErrorMessageEventArgs(a.c.ah(14251), a.c.ah(14314)));
                    return count;
                }
                catch (Exception)
                {
                    // Any other exception is rolled back and rethrown, which covers the argument
                    // checks thrown from SampleAdd, SweepAdd, DeviceAdd and
                    // DeviceLegacyFrequencyAdd.
                    this.ItsDatabaseConnection.RollbackTransaction(this.ItsDatabasePath);
                    throw;
                }

                this.ItsDatabaseConnection.CommitTransaction(this.ItsDatabasePath);
                return count;
            }
        }

        /// <summary>
        /// Static so that CreateTables can use it; returns the fixed command that CreateTables runs
        /// first.
        /// </summary>
        private static string ItsDeviceCreateString()
        {
            return a.c.ah(18254);
        }

        /// <summary>
        /// Inserts a device only when DeviceExists finds no record with its id. It returns the rows
        /// written, or 0 when the device is already stored, so many samples can share one device
        /// row. Id 0, an empty name and a zero amplitude offset or resolution are rejected; a null
        /// id passes the first check but makes DeviceExists throw.
        /// </summary>
        private int DeviceAdd(Device device)
        {
            if (device == null)
            {
                throw new ArgumentNullException(a.c.ah(4196));
            }

            if (device.ItsId == 0)
            {
                throw new ArgumentOutOfRangeException(a.c.ah(4196), a.c.ah(14343));
            }

            if (string.IsNullOrEmpty(device.ItsName))
            {
                throw new ArgumentOutOfRangeException(a.c.ah(4196), a.c.ah(14390));
            }

            if (device.ItsAmplitudeOffset == 0)
            {
                throw new ArgumentOutOfRangeException(a.c.ah(4196), a.c.ah(14437));
            }

            if (device.ItsAmplitudeResolution == 0)
            {
                throw new ArgumentOutOfRangeException(a.c.ah(4196), a.c.ah(14510));
            }

            lock (this.ItsDatabaseConnection.ItsQueryLock)
            {
                // try to add
                if (!this.DeviceExists(device))
                {
                    List<System.Data.SQLite.SQLiteParameter> parameters = new List<System.Data.SQLite.SQLiteParameter>
                    {
                        new System.Data.SQLite.SQLiteParameter(a.c.ah(3835), device.ItsId.Value), 
                        new System.Data.SQLite.SQLiteParameter(a.c.ah(12911), System.Data.DbType.String) { Value = device.ItsName }, 
                        new System.Data.SQLite.SQLiteParameter(a.c.ah(14591), System.Data.DbType.Double) { Value = device.ItsAmplitudeResolution }, 
                        new System.Data.SQLite.SQLiteParameter(a.c.ah(14622), System.Data.DbType.Double) { Value = device.ItsAmplitudeOffset }
                    };
                    return this.ItsDatabaseConnection.ExecuteNonQuery(this.ItsDatabasePath, a.c.ah(14645), parameters);
                }
            }

            return 0;
        }

        /// <summary>
        /// Writes one legacy frequency row for a classifier key, using a key one above the table's
        /// current maximum; a zero frequency or a zero classifier key is rejected. It starts no
        /// transaction, so it runs inside the caller's transaction when one is open.
        /// </summary>
        private int DeviceLegacyFrequencyAdd(int classifierFk, float frequency)
        {
            if (frequency == 0)
            {
                throw new ArgumentOutOfRangeException(a.c.ah(14887));
            }

            if (classifierFk == 0)
            {
                throw new ArgumentNullException(a.c.ah(14906));
            }

            lock (this.ItsDatabaseConnection.ItsQueryLock)
            {
                int count = 0;
                int pk = this.ItsDatabaseConnection.GetMaxTableFieldValue(this.ItsDatabasePath, a.c.ah(14931), a.c.ah(4452)) + 1;
                List<System.Data.SQLite.SQLiteParameter> parameters = new List<System.Data.SQLite.SQLiteParameter>
                {
                    new System.Data.SQLite.SQLiteParameter(a.c.ah(14964), frequency), 
                    new System.Data.SQLite.SQLiteParameter(a.c.ah(3835), pk), 
                    new System.Data.SQLite.SQLiteParameter(a.c.ah(14985), classifierFk)
                };
                count += this.ItsDatabaseConnection.ExecuteNonQuery(this.ItsDatabasePath, a.c.ah(15014), parameters);
                return count;
            }
        }

        /// <summary>
        /// Validates the sample fully before touching the database. It needs no id yet, a device,
        /// and non-zero range and resolution values. Start must be strictly below stop for both the
        /// sweep and the sample range, e.g. 2400 to 2483 passes, while 2483 to 2400 or equal values
        /// are rejected.
        /// </summary>
        private int SampleAdd(int classifierId, ClassifierSample sample)
        {
            if (sample == null)
            {
                throw new ArgumentNullException(a.c.ah(11925));
            }

            if (sample.ItsId != null)
            {
                throw new ArgumentOutOfRangeException(a.c.ah(11925), a.c.ah(15218));
            }

            if (sample.ItsDevice == null)
            {
                throw new ArgumentOutOfRangeException(a.c.ah(11925), a.c.ah(15331));
            }

            if (sample.ItsSampleStartMhz == 0)
            {
                throw new ArgumentOutOfRangeException(a.c.ah(11925), a.c.ah(15378));
            }

            if (sample.ItsSampleStopMhz == 0)
            {
                throw new ArgumentOutOfRangeException(a.c.ah(11925), a.c.ah(15431));
            }

            if (sample.ItsSweepStartMhz == 0)
            {
                throw new ArgumentOutOfRangeException(a.c.ah(11925), a.c.ah(15482));
            }

            if (sample.ItsSweepStopMhz == 0)
            {
                throw new ArgumentOutOfRangeException(a.c.ah(11925), a.c.ah(15533));
            }

            if (sample.ItsFrequencyResolutionMhz == 0)
            {
                throw new ArgumentOutOfRangeException(a.c.ah(11925), a.c.ah(15582));
            }

            if (sample.ItsSweepStartMhz >= sample.ItsSweepStopMhz)
            {
                throw new ArgumentOutOfRangeException(a.c.ah(11925), a.c.ah(15651));
            }

            if (sample.ItsSampleStartMhz >= sample.ItsSampleStopMhz)
            {
                throw new ArgumentOutOfRangeException(a.c.ah(11925), a.c.ah(15718));
            }

            lock (this.ItsDatabaseConnection.ItsQueryLock)
            {
                // Starts a transaction only when none is active, so a call from
                // SaveOrUpdateClassifier joins that transaction while a direct AddSample call gets
                // its own. The rollback and commit below happen only in the call that began it.
                bool startedTransaction = !this.ItsDatabaseConnection.ItsActiveTransactionFlag;
                if (startedTransaction)
                {
                    this.ItsDatabaseConnection.BeginTransaction(this.ItsDatabasePath);
                }

                int count;
                try
                {
                    // The device is written before the sample row that refers to its id; the count
                    // starts at 1 for a new device or 0 for one already stored.
                    count = this.DeviceAdd(sample.ItsDevice);
                    // The sample key is one above the current maximum and is also the foreign key
                    // given to each sweep.
                    int samplePk = this.ItsDatabaseConnection.GetMaxTableFieldValue(this.ItsDatabasePath, a.c.ah(15787), a.c.ah(12090)) + 1;
                    List<System.Data.SQLite.SQLiteParameter> parameters = new List<System.Data.SQLite.SQLiteParameter>
                    {
                        new System.Data.SQLite.SQLiteParameter(a.c.ah(3835), samplePk), 
                        new System.Data.SQLite.SQLiteParameter(a.c.ah(14985), System.Data.DbType.Int32) { Value = classifierId }, 
                        new System.Data.SQLite.SQLiteParameter(a.c.ah(15822), System.Data.DbType.Int32) { Value = sample.ItsDevice.ItsId }, 
                        new System.Data.SQLite.SQLiteParameter(a.c.ah(15843), System.Data.DbType.Double) { Value = sample.ItsSweepStartMhz }, 
                        new System.Data.SQLite.SQLiteParameter(a.c.ah(15868), System.Data.DbType.Double) { Value = sample.ItsSweepStopMhz }, 
                        new System.Data.SQLite.SQLiteParameter(a.c.ah(15891), System.Data.DbType.Double) { Value = sample.ItsSampleStartMhz }, 
                        new System.Data.SQLite.SQLiteParameter(a.c.ah(15918), System.Data.DbType.Double) { Value = sample.ItsSampleStopMhz }, 
                        new System.Data.SQLite.SQLiteParameter(a.c.ah(15943), System.Data.DbType.Double) { Value = sample.ItsFrequencyResolutionMhz }
                    };
                    count += this.ItsDatabaseConnection.ExecuteNonQuery(this.ItsDatabasePath, a.c.ah(15986), parameters);
                    // Each sweep goes through SweepAdd with the new sample key, and a sample with
                    // no sweeps adds 0. An exception from any sweep rolls back everything this
                    // call started.
                    count += sample.ItsSweeps.Sum(sweep => this.SweepAdd(samplePk, sweep));
                }
                catch (Exception)
                {
                    if (startedTransaction)
                    {
                        this.ItsDatabaseConnection.RollbackTransaction(this.ItsDatabasePath);
                    }

                    throw;
                }

                if (startedTransaction)
                {
                    this.ItsDatabaseConnection.CommitTransaction(this.ItsDatabasePath);
                }

                return count;
            }
        }

        /// <summary>
        /// Rejects a null or empty sweep, a timestamp equal to the Unix epoch and a non-positive
        /// sample key. It then writes one row with the sweep values as a byte array, the timestamp
        /// as milliseconds since the epoch and the sample key.
        /// </summary>
        private int SweepAdd(int samplePk, SweepData sweep)
        {
            if (sweep == null)
            {
                throw new ArgumentNullException(a.c.ah(17584));
            }

            if (sweep.Count() == 0)
            {
                throw new ArgumentOutOfRangeException(a.c.ah(17584), a.c.ah(17595));
            }

            if (sweep.ItsTimestamp == new DateTime(1970, 1, 1))
            {
                throw new ArgumentOutOfRangeException(a.c.ah(17584), a.c.ah(17636));
            }

            if (samplePk <= 0)
            {
                throw new ArgumentOutOfRangeException(a.c.ah(17691), a.c.ah(17708));
            }

            lock (this.ItsDatabaseConnection.ItsQueryLock)
            {
                // Like the other key choices, this is one above the current maximum and relies on
                // the caller holding the lock and, usually, the transaction.
                int sweepPk = this.ItsDatabaseConnection.GetMaxTableFieldValue(this.ItsDatabasePath, a.c.ah(17759), a.c.ah(12090)) + 1;
                List<System.Data.SQLite.SQLiteParameter> parameters = new List<System.Data.SQLite.SQLiteParameter>
                {
                    new System.Data.SQLite.SQLiteParameter(a.c.ah(3835), sweepPk), 
                    new System.Data.SQLite.SQLiteParameter(a.c.ah(17770), System.Data.DbType.Binary, 20) { Value = sweep.ToArray() }, 
                    new System.Data.SQLite.SQLiteParameter(a.c.ah(17781), System.Data.DbType.Int64) { Value = DatatypeConversion.GetMillisecondsSinceEpoch(sweep.ItsTimestamp) }, 
                    new System.Data.SQLite.SQLiteParameter(a.c.ah(17802), System.Data.DbType.Int32) { Value = samplePk }
                };
                return this.ItsDatabaseConnection.ExecuteNonQuery(this.ItsDatabasePath, a.c.ah(17823), parameters);
            }
        }

        /// <summary>
        /// When no row matches, this returns a category that carries only the requested id, so a
        /// classifier always receives a category object; with several matches the last row wins.
        /// </summary>
        private ClassifierCategory ItsCategoryGet(int categoryId)
        {
            lock (this.ItsDatabaseConnection.ItsQueryLock)
            {
                ClassifierCategory ret = new ClassifierCategory(categoryId);

                // The id is formatted into the command text; being an int, it can only add digits
                // and a sign.
                string query = string.Format(a.c.ah(18145), categoryId);
                System.Data.SQLite.SQLiteDataReader rSql = this.ItsDatabaseConnection.GetReader(this.ItsDatabasePath, query);
                while (rSql.Read())
                {
                    ClassifierCategory category = new ClassifierCategory(Convert.ToInt32(rSql[a.c.ah(12090)])) { ItsName = rSql[a.c.ah(9197)].ToString(), ItsUserVisibleFlag = Convert.ToBoolean(rSql[a.c.ah(12095)]) };
                    ret = category;
                }

                rSql.Close();
                return ret;
            }
        }

        /// <summary>
        /// Rejects id 0 and then reads the device; an empty Device is returned when no row has that
        /// id.
        /// </summary>
        private Device ItsDeviceSelect(int deviceId)
        {
            if (deviceId == 0)
            {
                throw new ArgumentOutOfRangeException(a.c.ah(23884), a.c.ah(23901));
            }

            lock (this.ItsDatabaseConnection.ItsQueryLock)
            {
                string query = a.c.ah(23938) + deviceId;
                System.Data.SQLite.SQLiteDataReader rSql = this.ItsDatabaseConnection.GetReader(this.ItsDatabasePath, query);
                Device ret = new Device();
                while (rSql.Read())
                {
                    Device device = new Device(Convert.ToInt32(rSql[a.c.ah(12090)]))
                    {
                        ItsName = rSql[a.c.ah(9197)].ToString(),
                        ItsAmplitudeResolution = Convert.ToSingle(rSql[a.c.ah(24098)]),
                        ItsAmplitudeOffset = Convert.ToSingle(rSql[a.c.ah(24139)])
                    };
                    ret = device;
                }

                rSql.Close();
                return ret;
            }
        }

        /// <summary>
        /// Requires a stored classifier and passes every legacy frequency row found for its id to
        /// AddLegacyFrequency.
        /// </summary>
        private void DeviceLegacyFrequenciesGetAll(Classifier classifier)
        {
            if (classifier == null)
            {
                throw new ArgumentNullException(a.c.ah(13068));
            }

            if (classifier.ItsId == null)
            {
                throw new ArgumentOutOfRangeException(a.c.ah(13068));
            }

            lock (this.ItsDatabaseConnection.ItsQueryLock)
            {
                string query = a.c.ah(24172) + classifier.ItsId.Value;
                System.Data.SQLite.SQLiteDataReader rSql = this.ItsDatabaseConnection.GetReader(this.ItsDatabasePath, query);
                while (rSql.Read())
                {
                    classifier.AddLegacyFrequency(Convert.ToSingle(rSql[a.c.ah(24304)]));
                }

                rSql.Close();
            }
        }

        /// <summary>
        /// Rebuilds each sample row for the classifier, loads its device with a separate query and
        /// adds the sample through AddSample. Sweeps are not read by this method.
        /// </summary>
        private void SamplesGetAll(Classifier classifier)
        {
            if (classifier == null)
            {
                throw new ArgumentNullException(a.c.ah(13068));
            }

            if (classifier.ItsId == null)
            {
                throw new ArgumentOutOfRangeException(a.c.ah(13068));
            }

            lock (this.ItsDatabaseConnection.ItsQueryLock)
            {
                string query = a.c.ah(24323) + classifier.ItsId.Value;
                System.Data.SQLite.SQLiteDataReader rSql = this.ItsDatabaseConnection.GetReader(this.ItsDatabasePath, query);
                while (rSql.Read())
                {
                    ClassifierSample sample = new ClassifierSample(Convert.ToInt32(rSql[a.c.ah(12090)])) { ItsDevice = this.ItsDeviceSelect(Convert.ToInt32(rSql[a.c.ah(24645)])), ItsFrequencyResolutionMhz = Convert.ToSingle(rSql[a.c.ah(24664)]), ItsSampleStartMhz = Convert.ToSingle(rSql[a.c.ah(24713)]), ItsSampleStopMhz = Convert.ToSingle(rSql[a.c.ah(24746)]), ItsSweepStartMhz = Convert.ToSingle(rSql[a.c.ah(24777)]), ItsSweepStopMhz = Convert.ToSingle(rSql[a.c.ah(24808)]) };
                    classifier.AddSample(sample);
                }

                rSql.Close();
            }
        }

        /// <summary>
        /// Requires an id; the existence check is delegated to HasRecord with that id.
        /// </summary>
        private bool DeviceExists(Device device)
        {
            if (device.ItsId == null)
            {
                throw new ArgumentOutOfRangeException(a.c.ah(4196), a.c.ah(24837));
            }

            return this.ItsDatabaseConnection.HasRecord(this.ItsDatabasePath, a.c.ah(24892), device.ItsId.Value);
        }

        /// <summary>
        /// Runs only for a missing database file: first the device command, then category table
        /// creation, then filling that table, which must come after creation.
        /// </summary>
        private void CreateTables()
        {
            System.Text.StringBuilder deviceCommand = new System.Text.StringBuilder();
            deviceCommand.Append(ItsDeviceCreateString());
            this.ItsDatabaseConnection.ExecuteNonQuery(this.ItsDatabasePath, deviceCommand.ToString());

            this.ClassifierCategoryCreate();
            this.ClassifierCategoryPopulate();
        }

        /// <summary>
        /// Builds one batched command with two lines per category and three parameters per category
        /// whose names end in its index, so the names stay distinct. For 3 categories the batch has
        /// 6 lines and 9 parameters with suffixes 0, 1 and 2; each category taken from
        /// ClassifierDataStore.ItsClassifierCategories must have an id.
        /// </summary>
        private void ClassifierCategoryPopulate()
        {
            System.Text.StringBuilder parameterCommand = new System.Text.StringBuilder();
            List<System.Data.SQLite.SQLiteParameter> parameters = new List<System.Data.SQLite.SQLiteParameter>();

            int i = 0;
            while (i < ClassifierDataStore.ItsClassifierCategories.Count)
            {
                ClassifierCategory cat = ClassifierDataStore.ItsClassifierCategories[i];
                parameters.Add(new System.Data.SQLite.SQLiteParameter(a.c.ah(24905) + i, cat.ItsId.Value));
                parameters.Add(new System.Data.SQLite.SQLiteParameter(a.c.ah(24914) + i, cat.ItsName));
                parameters.Add(new System.Data.SQLite.SQLiteParameter(a.c.ah(24927) + i, cat.ItsUserVisibleFlag));
                parameterCommand.AppendLine(a.c.ah(24946));
                parameterCommand.AppendLine(string.Format(a.c.ah(25055), i));
                i++;
            }

            this.ItsDatabaseConnection.ExecuteNonQuery(this.ItsDatabasePath, parameterCommand.ToString(), parameters);
        }

        /// <summary>
        /// Concatenates four fixed fragments into one command and runs it without parameters or a
        /// transaction.
        /// </summary>
        private void ClassifierCategoryCreate()
        {
            System.Text.StringBuilder loopCommand = new System.Text.StringBuilder();
            loopCommand.Append(a.c.ah(25132));
            loopCommand.Append(a.c.ah(1811).ToString(CultureInfo.InvariantCulture) + a.c.ah(2482));
            loopCommand.Append(a.c.ah(25231));
            loopCommand.Append(a.c.ah(2937));
            this.ItsDatabaseConnection.ExecuteNonQuery(this.ItsDatabasePath, loopCommand.ToString());
        }

        /// <summary>
        /// Deletes the classifier's legacy frequency rows by its id and returns how many went,
        /// which is 0 when it had none.
        /// </summary>
        private int DeviceLegacyFrequenciesRemove(Classifier classifier)
        {
            if (classifier == null)
            {
                throw new ArgumentNullException(a.c.ah(13068));
            }

            if (classifier.ItsId == null)
            {
                throw new ArgumentOutOfRangeException(a.c.ah(13068), a.c.ah(13089));
            }

            lock (this.ItsDatabaseConnection.ItsQueryLock)
            {
                int count = 0;

                List<System.Data.SQLite.SQLiteParameter> parameters = new List<System.Data.SQLite.SQLiteParameter> { new System.Data.SQLite.SQLiteParameter(a.c.ah(3835), (int)classifier.ItsId) };
                count += this.ItsDatabaseConnection.ExecuteNonQuery(this.ItsDatabasePath, a.c.ah(25258), parameters);
                return count;
            }
        }

        /// <summary>
        /// Deletes each in-memory sample by its own id, then runs one more command keyed by the
        /// classifier id, and returns the sum of both. Every sample in ItsSamples must have an id,
        /// or SampleRemove throws.
        /// </summary>
        private int SamplesRemove(Classifier classifier)
        {
            if (classifier == null)
            {
                throw new ArgumentNullException(a.c.ah(13068));
            }

            if (classifier.ItsId == null)
            {
                throw new ArgumentOutOfRangeException(a.c.ah(13068), a.c.ah(13089));
            }

            lock (this.ItsDatabaseConnection.ItsQueryLock)
            {
                int numSamples = 0;
                foreach (ClassifierSample sample in classifier.ItsSamples)
                {
                    numSamples += this.SampleRemove(sample);
                }

                List<System.Data.SQLite.SQLiteParameter> sampleParameter = new List<System.Data.SQLite.SQLiteParameter> { new System.Data.SQLite.SQLiteParameter(a.c.ah(3835), (int)classifier.ItsId) };
                numSamples += this.ItsDatabaseConnection.ExecuteNonQuery(this.ItsDatabasePath, a.c.ah(25400), sampleParameter);
                return numSamples;
            }
        }

        /// <summary>
        /// Deletes by the sample's id and returns the affected-row count.
        /// </summary>
        private int SampleRemove(ClassifierSample sample)
        {
            if (sample == null)
            {
                throw new ArgumentNullException(a.c.ah(11925));
            }

            if (sample.ItsId == null)
            {
                throw new ArgumentOutOfRangeException(a.c.ah(11925), a.c.ah(13089));
            }

            lock (this.ItsDatabaseConnection.ItsQueryLock)
            {
                List<System.Data.SQLite.SQLiteParameter> parameters = new List<System.Data.SQLite.SQLiteParameter> { new System.Data.SQLite.SQLiteParameter(a.c.ah(3835), sample.ItsId.Value) };
                return this.ItsDatabaseConnection.ExecuteNonQuery(this.ItsDatabasePath, a.c.ah(25511), parameters);
            }
        }

        /// <summary>
        /// Runs a single upgrade command and records the new version in the same transaction, so
        /// both are committed together or rolled back together. Any exception is rethrown after the
        /// rollback, which also aborts the constructor.
        /// </summary>
        private void Convert1_0To1_1()
        {
            this.ItsDatabaseConnection.BeginTransaction(this.ItsDatabasePath);
            try
            {
                string commandString = a.c.ah(25612);
                this.ItsDatabaseConnection.ExecuteNonQuery(this.ItsDatabasePath, commandString);
                this.ItsDatabaseConnection.UpdateVersion(this.ItsDatabasePath, a.c.ah(1811));
            }
            catch (Exception)
            {
                this.ItsDatabaseConnection.RollbackTransaction(this.ItsDatabasePath);
                throw;
            }

            this.ItsDatabaseConnection.CommitTransaction(this.ItsDatabasePath);
        }
    }
}
