/*
 * Manages the list of classifier signatures and the background work that builds density outlines
 * from recent sweeps. At construction the list is loaded from the bundled default file, the user
 * file and an older database file, and duplicates are then removed. Every add, merge, update or
 * removal writes the whole list to the user file through BinaryFormatter. It also pushes the
 * enabled signatures to the classification engine when one is set, which records their names in
 * Settings.ActiveSignatures. Each DataWindow time-span change starts a thread that, under m_Lock,
 * reloads the sweep collection and recomputes the outline. Reconfigure must have created the sweep
 * collection and outline creator for that work to succeed, and Dispose removes the DataWindow
 * subscriptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using System.Threading;
using log4net;
using log4net.Config;
using System.Collections.Specialized;
using System.Windows.Forms;
using RalnoVan.Model;
using RalnoVan.View;
using RalnoVan.View.DeviceClassification;
using RalnoVan.WiSpy;
using RalnoVan.Properties;

namespace RalnoVan.Controller.DeviceClassification
{
    using DataWindow = RalnoVan.Model.TimeWindow.DataWindow;
    using IncomingSweepCollection = RalnoVan.Model.IncomingSweepCollection;
    using Settings = RalnoVan.Properties.Settings;

    /// <summary>
    /// The lifecycle is: construct, attach the views, call Reconfigure once the sweep collection's
    /// device model is available, then call Dispose to detach from DataWindow. Dispose is a plain
    /// method here, and the class does not declare IDisposable.
    /// </summary>
    public sealed class ClassifierController
    {
        #region Members

        /**
	     *  CLASS VARIABLES
	     */

        /** The logger for this class. */
        private static ILog Logger;

        /** A collection of known amplitude density outlines. */
        private List<ClassifierSignature> m_SignatureList;

        /** This widget is used to manage the viewing and creating of classifier objects. */
        private ClassifierSignatureManagerView m_ClassifierManagerView;

        /** A DensityView to display DensityOutlines in. */
        private DensityView m_DensityView;

        /** A readonly object we can use for locking during saving. */
        private readonly Object m_Lock;

        /** The location of our defualt classifier signatures. */
        private readonly string m_DefaultClassifierSignatureLocation;

        /** The location to save all user created classifier signatures. */
        private readonly string m_UserDefinedclassifierSignatureLocation;

        /** A class to store all incoming sweeps so that they can be turned into a density map when we're ready for analyzing. */
        private ClassifySweepCollection m_ClassifySweepCollection;

        /** In charge of calculating an average of amplitudes, as well as an amplitude map, for the type of device that is in the air. */
        private DensityOutlineCreator m_DensityOutlineCreator;

        /** The core engine that eventually stores the commands/and theories of what is in the air. */
        private DeviceClassificationEngine m_DeviceClassificationEngine;

        /// <summary>
        /// This stays null until InitializeClassifiedDeviceCollection runs, so the density view may
        /// be handed null by the setter and by ConfigureDensityViewController.
        /// </summary>
        private ClassifiedDeviceCollection m_ClassifiedDeviceCollection;

        #endregion


        #region Properties

        /** Determine the ending frequency of our spectral capture. */
        public float MaxFrequencyMhz
        {
            get
            {
                // This reads the device model of the incoming sweep collection, which is why
                // RebuildClassifiers checks IsInitialized before using these bounds.
                return IncomingSweepCollection.Instance.MyDeviceModel.MyMaxFrequencyMhz;
            }
        }

        /** Determine the beginning frequency of our spectral capture. */
        public float MinFrequencyMhz
        {
            get
            {
                return IncomingSweepCollection.Instance.MyDeviceModel.MyMinFrequencyMhz;
            }
        }

        /// <summary>
        /// Returns a list of all current signatures.
        /// </summary>
        public List<ClassifierSignature> MyClassifierList
        {
            get
            {
                // The getter never returns null: a missing list is replaced by an empty one and
                // stored.
                List<ClassifierSignature> my = m_SignatureList;
                if ( null == my )
                {
                    my = m_SignatureList = new List<ClassifierSignature>();
                }
                return my;
            }

            private set
            {
                m_SignatureList = value;
            }
        }

        /// <summary>
        /// Sets or gets the widget that is responsible for displaying the classifier list and creating new classifiers.
        /// </summary>
        public ClassifierSignatureManagerView MyClassifierManagerView
        {
            get
            {
                return m_ClassifierManagerView;
            }
            set
            {
                // The handler is detached from the old view before the swap, so delete requests
                // from a replaced view no longer remove signatures. The rebuild afterwards lets
                // the new view show the current list at once.
                if ( null != m_ClassifierManagerView )
                {
                    MyClassifierManagerView.ClassifierDeletedEvent.MyEvent -= OnClassifierRequestedToBeDeletedByUser;
                }
                m_ClassifierManagerView = value;

                if ( null != m_ClassifierManagerView )
                {
                    MyClassifierManagerView.ClassifierDeletedEvent.MyEvent += OnClassifierRequestedToBeDeletedByUser;
                }

                this.RebuildClassifiers();
            }
        }

        /// <summary>
        /// A collection to store the current most up-to-date information about the air.
        /// </summary>
        private ClassifySweepCollection MyClassifySweepCollection
        {
            get
            {
                return m_ClassifySweepCollection;
            }
            set
            {
                m_ClassifySweepCollection = value;
            }
        }

        /// <summary>
        /// An object to collect our density map and create our amplitude map.
        /// </summary>
        public DensityOutlineCreator MyDensityOutlineCreator
        {
            get
            {
                return m_DensityOutlineCreator;
            }
            set
            {
                m_DensityOutlineCreator = value;
            }
        }

        /// <summary>
        /// The widet responsible for displaying the density and amplitude map.
        /// </summary>
        public DensityView MyDensityView
        {
            get
            {
                // When no view is set, a new NullDensityView is returned on every read.
                // Assignments made through this property then land on a throwaway object, and
                // callers need no null checks.
                if ( null == m_DensityView )
                {
                    return new NullDensityView();
                }
                return m_DensityView;
            }
            set
            {
                m_DensityView = value;

                if ( null != m_DensityView )
                {
                    // The collection and creator are handed over at assignment time. If
                    // Reconfigure later replaces them, ConfigureDensityViewController passes on
                    // the new ones.
                    m_DensityView.MyClassifiedDeviceCollection = this.MyClassifiedDeviceCollection;
                    m_DensityView.MyDensityOutlineCreator = this.MyDensityOutlineCreator;
                }
            }
        }

        private DeviceClassificationEngine MyDeviceClassificationEngine
        {
            get
            {
                return m_DeviceClassificationEngine;
            }

            set
            {
                m_DeviceClassificationEngine = value;
            }
        }

        private static ILog MyLogger
        {
            get
            {
                if ( null == Logger )
                {
                    XmlConfigurator.Configure();
                    // The logger is created lazily on first use, and the log4net configuration is
                    // loaded at that point.
                    Logger = LogManager.GetLogger( "RalnoVan.Controller.DeviceClassificationEngine" );
                }
                return Logger;
            }
        }

        private ClassifiedDeviceCollection MyClassifiedDeviceCollection
        {
            get
            {
                return m_ClassifiedDeviceCollection;
            }
            set
            {
                m_ClassifiedDeviceCollection = value;
            }
        }

        private string MyUserDefinedClassifierLocation
        {
            get
            {
                return this.m_UserDefinedclassifierSignatureLocation;
            }
        }

        private string MyDefaultClassifierLocation
        {
            get { return this.m_DefaultClassifierSignatureLocation; }
        }

        public void Dispose()
        {
            // This clears the sweeps, drops the outline creator and unsubscribes from DataWindow.
            // It leaves the manager view and the engine as they are.
            ClearClassifySweepCollection();

            UninitializeDensityOutlineCreator();
            UninitializeDataWindow();
        }
        #endregion

        #region Methods
        /// <summary>
        /// The only constructor for this class.
        /// </summary>
        public ClassifierController()
        {
            this.m_Lock = new Object();

            // The user file sits in the parent folder of LocalUserAppDataPath under the name
            // "Classifier Signatures". It is used as a single file path, and File.Create in
            // SaveObj throws if the folder does not exist.
            this.m_UserDefinedclassifierSignatureLocation = Path.GetDirectoryName( System.Windows.Forms.Application.LocalUserAppDataPath ) + Path.DirectorySeparatorChar
                                                               + "Classifier Signatures";

            // The bundled default signatures are read from the Data/Default folder next to the
            // executable and are never written here.
            this.m_DefaultClassifierSignatureLocation = Path.GetDirectoryName( System.Windows.Forms.Application.ExecutablePath ) + Path.DirectorySeparatorChar + "Data" + Path.DirectorySeparatorChar + "Default" + Path.DirectorySeparatorChar + "Classifier Signatures";

            // The signature list is loaded before the event subscriptions, so the first background
            // refresh already has a list.
            this.InitializeClassifierList();

            // Both handlers run on whatever thread DataWindow raises these events from, and
            // UninitializeDataWindow has to remove them again.
            DataWindow.Instance.WispyDataAlteredEvent.MyEvent += DataWindow_WispyDataAlteredEvent;
            DataWindow.Instance.TimeSpanAlteredEvent.MyEvent += DataWindow_TimeSpanAlteredEvent;
        }

        public void AddClassifier(ClassifierSignature newClassifierSignature, bool isNew)
        {
            // When isNew is true the signature is appended and saved. Otherwise it is merged into
            // the existing signature with the same name.
            if ( isNew )
            {
                AddClassifierToList( newClassifierSignature );
            }
            else
            {
                CombineClassifiers( newClassifierSignature );
            }

            // Reading CurrentlyActiveClassifiers also rewrites Settings.ActiveSignatures, so the
            // engine and the stored names are refreshed together.
            if ( null != this.MyDeviceClassificationEngine )
            {
                this.MyDeviceClassificationEngine.MyActiveSignatures = CurrentlyActiveClassifiers;
            }

            this.RebuildClassifiers();
        }

        public ClassifierSignature CreateUserDefinedClassifier( String name, ClassifierSignatureCategory signatureCategory, bool isNew, int startFreqIndex, int stopFreqIndex )
        {
            // The amplitude and density arrays are cloned so that later outline recalculations do
            // not change the stored signature. MyDensityOutlineCreator must already exist, which
            // Reconfigure ensures.
            ClassifierSignature newSignature = new ClassifierSignature( name, signatureCategory, (float[])MyDensityOutlineCreator.MyAmplitudes.Clone(), (float[])MyDensityOutlineCreator.MyDensities.Clone(), startFreqIndex, stopFreqIndex );
            this.AddClassifier( newSignature, isNew );

            return newSignature;
        }

        /// <summary>
        /// This method listens for events that notify us if there has been a change in the time span that we're monitoring.
        /// </summary>
        /// <param name="sender">Who sends this event.</param>
        /// <param name="e">The eventargs associated with this event.</param>
        public void DataWindow_TimeSpanAlteredEvent( object sender, TimeSpanAlteredEventArgs e )
        {
            // The lock covers only the start of the thread. The thread takes the same lock for its
            // work, so overlapping time-span events run their full refreshes one after another.
            lock ( m_Lock )
            {
                new Thread( UpdateClassificationValuesInBackground ).Start();
            }
        }

        public void DataWindow_WispyDataAlteredEvent( object sender, RalnoVan.Model.TimeWindow.DataWindowDataEventArgs<SweepData> e )
        {
        }

        public IList<string> GetUserClassifiersNames()
        {
            // The names come back in list order and include only user-defined signatures.
            IList<string> list = new List<string>();
            foreach ( ClassifierSignature c in MyClassifierList )
            {
                if ( c.IsUserDefined )
                {
                    list.Add( c.MyName );
                }
            }

            return list;
        }

        public void RebuildClassifiers()
        {
            // The frequency bounds read the device model, so nothing is rebuilt until the incoming
            // sweep collection is initialized. Clearing the view's selected signature keeps it
            // from showing an entry that may have been removed.
            if ( IncomingSweepCollection.Instance.IsInitialized )
            {
                MyDensityView.MyClassifierSignature = null;
                if ( null != MyClassifierManagerView )
                {
                    MyClassifierManagerView.BuildClassifierBlocks( MyClassifierList, MinFrequencyMhz, MaxFrequencyMhz );
                }
            }
        }

        public void Reconfigure()
        {
            // The sweep collection and outline creator are replaced under the lock, so a running
            // background refresh never sees one without the other. The creator must exist before
            // ConfigureDensityViewController hands it to the view.
            lock ( m_Lock )
            {
                this.InitializeDataWindow();
                this.InitializeDensityOutlineCreator();
            }
            this.ConfigureDensityViewController();
            EnsureNonNullActiveSignaturesSetting();
            this.RebuildClassifiers();
        }

        public void RemoveClassifier( ClassifierSignature classifierSignature )
        {
            // Only user-defined signatures can be removed; default ones are silently kept.
            if ( !classifierSignature.IsUserDefined )
            {
                return;
            }

            // List.Remove drops the first entry equal to the argument, and the whole list,
            // defaults included, is then written to the user file.
            MyClassifierList.Remove( classifierSignature );

            SaveObj( MyClassifierList, MyUserDefinedClassifierLocation );

            if ( null != this.MyDeviceClassificationEngine )
            {
                this.MyDeviceClassificationEngine.MyActiveSignatures = CurrentlyActiveClassifiers;
            }

            this.RebuildClassifiers();
        }

        public static T RestoreObj<T>( string dataFile )
        {
            // A missing file or a SerializationException yields default(T), which is null for a
            // list. Other IO exceptions propagate to the caller.
            T ret;
            ret = default( T );
            if ( !File.Exists( dataFile ) )
            {
                return ret;
            }

            try
            {
                using ( FileStream fileStream = File.OpenRead( dataFile ) )
                {
                    BinaryFormatter deserializer = new BinaryFormatter();
                    ret = (T)deserializer.Deserialize( fileStream );
                }
            }
            catch ( SerializationException )
            {
                // An unreadable file leaves the default value.
            }

            return ret;
        }

        public static void SaveObj<T>( T obj, string dataFile )
        {
            // File.Create overwrites any existing file. No exceptions are caught, so IO or
            // serialization errors reach the calling add, remove or update.
            using ( FileStream fileStream = File.Create( dataFile ) )
            {
                BinaryFormatter serializer = new BinaryFormatter();

                serializer.Serialize( fileStream, obj );
            }
        }

        public void UpdateClassifier( ClassifierSignature c )
        {
            // The entry with the same name is removed and c is appended, so the updated signature
            // moves to the end. If no name matches, Remove gets null and c is simply added. The
            // view is not rebuilt here.
            MyClassifierList.Remove( GetClassifier( c ) );
            MyClassifierList.Add( c );

            SaveObj( MyClassifierList, MyUserDefinedClassifierLocation );

            if ( null != this.MyDeviceClassificationEngine )
            {
                this.MyDeviceClassificationEngine.MyActiveSignatures = CurrentlyActiveClassifiers;
            }
        }

        /// <summary>
        /// This shared predicate selects enabled signatures for FindAllEnabledClassifiers.
        /// </summary>
        private static Predicate<ClassifierSignature> s__IsClassifierOn = delegate( ClassifierSignature b ) { return ( b.IsEnabled ); };

        /// <summary>
        /// Adds a new classifier to our current list and automatically saves it to file.
        /// </summary>
        private void AddClassifierToList( ClassifierSignature newClassifierSignature )
        {
            // The whole list is saved, not just the new entry, so the user file always mirrors the
            // full in-memory list.
            MyClassifierList.Add( newClassifierSignature );
            SaveObj( MyClassifierList, MyUserDefinedClassifierLocation );
        }

        /// <summary>
        /// Read our saved classifier signatures from file.
        /// </summary>
        private void InitializeClassifierList()
        {
            // The load order is defaults, then the user file, then the older database, followed by
            // deduplication. Because saves write the whole list, the user file also holds copies
            // of the defaults, and ValidateClassifiers drops those later copies.
            this.MyClassifierList = new List<ClassifierSignature>();

            try
            {
                // RestoreObj returns null for a missing or unreadable file, and AddRange then
                // throws the ArgumentNullException caught below, leaving the list unchanged.
                MyClassifierList.AddRange( RestoreObj<List<ClassifierSignature>>( MyDefaultClassifierLocation ) );
            }
            catch ( ArgumentNullException )
            {
                // No default classifier signatures were restored.
            }

            try
            {
                MyClassifierList.AddRange( RestoreObj<List<ClassifierSignature>>( MyUserDefinedClassifierLocation ) );
            }
            catch ( ArgumentNullException )
            {
                // No user classifier signatures were restored.
            }

            AddOldClassifiersToSignatureList();

            ValidateClassifiers();
        }

        /// <summary>
        /// Accept a request to delete a ClassifierSignature.
        /// </summary>
        /// <param name="sender">The object that requests the deletion of this class.</param>
        /// <param name="e">The ClassifierSignatureUpdatedEventArgs that provide all necessary information to acknowledge this request.</param>
        private void OnClassifierRequestedToBeDeletedByUser( object sender, RalnoVan.View.DeviceClassification.ClassifierSignatureUpdatedEventArgs e )
        {
            // Delete requests from the manager view go through RemoveClassifier, so the
            // user-defined check applies to them too.
            RemoveClassifier( e.MyUpdatedClassifer );
        }

        /// <summary>
        /// Clean up the classifier manager view.
        /// </summary>
        private void UninitializeClassifierManager()
        {
            // Setting the view to null through the property detaches the delete handler and runs
            // RebuildClassifiers, which then skips the view.
            MyClassifierManagerView.Dispose();
            MyClassifierManagerView = null;
        }

        /// <summary>
        /// Clear classifySweepCollection after all contained data is no longer needed.
        /// </summary>
        private void ClearClassifySweepCollection()
        {
            // Calling this before Reconfigure has created the collection does nothing.
            if ( null != MyClassifySweepCollection )
            {
                MyClassifySweepCollection.Clear();
            }
        }

        /// <summary>
        /// Clean up DensityOutlineCreator for next use.
        /// </summary>
        private void UninitializeDensityOutlineCreator()
        {
            MyDensityOutlineCreator = null;
        }

        /// <summary>
        /// Cleans up the member MyDeviceClassificationEngine, calling MyDeviceClassificationEngine.Dispose().
        /// </summary>
        private void UninitializeClassificationEngine()
        {
            // The engine is disposed and its reference dropped, so later add, remove and update
            // calls skip the engine push.
            if ( null != MyDeviceClassificationEngine )
            {
                MyDeviceClassificationEngine.Dispose();
                MyDeviceClassificationEngine = null;
            }
        }

        /// <summary>
        /// Clean up member ClassifiedDeviceCollection.
        /// </summary>
        private void UninitializeClassifiedDeviceCollection()
        {
            if ( null != MyClassifiedDeviceCollection )
            {
                // The collection is emptied, but the reference is kept and stays shared with the
                // density view.
                MyClassifiedDeviceCollection.Clear();
            }
        }

        /// <summary>
        /// Gives you access to a particular classifier by name.
        /// </summary>
        private ClassifierSignature GetClassifier( ClassifierSignature b )
        {
            // The match is on name only, with an ordinal, case-sensitive comparison, and the first
            // match wins. The result is null when no name matches.
            string name = b.MyName;
            return MyClassifierList.Find( delegate( ClassifierSignature e ) { return e.MyName.Equals( name ); } );
        }

        /// <summary>
        /// Gives you access to the currently enabled classifier signatures.
        /// </summary>
        private List<ClassifierSignature> FindAllEnabledClassifiers()
        {
            // FindAll returns a new list, so changing it does not change MyClassifierList.
            return MyClassifierList.FindAll( s__IsClassifierOn );
        }

        /// <summary>
        /// Makes sure the active signatures setting exists.
        /// </summary>
        private static void EnsureNonNullActiveSignaturesSetting()
        {
            // SaveCurrentActiveClassifiers calls Clear on this setting, so it must be non-null
            // before CurrentlyActiveClassifiers is read.
            if ( null == Settings.Default.ActiveSignatures )
            {
                Settings.Default.ActiveSignatures = new StringCollection();
            }
        }

        private void AddOldClassifiersToSignatureList()
        {
            try
            {
                // This migration only runs when the app data folder exists. The list is saved to
                // the user file before the database file is deleted, so migrated signatures are
                // stored before their source goes. Any exception is logged as a warning and skips
                // the rest, which leaves the database file for the next start.
                if ( Directory.Exists( ApplicationUtilities.DefaultAppDataDirectory ) )
                {
                    //Need to get old classifiers added to the new signatures that are in db
                    ClassifierDatabaseHandler handler = new ClassifierDatabaseHandler( ApplicationUtilities.DefaultAppDataDirectory + Path.DirectorySeparatorChar + "ClassifierDB.sqlite3" );
                    MyClassifierList.AddRange( handler.FetchClassifiers() );
                    handler.Dispose();
                    SaveObj( MyClassifierList, MyUserDefinedClassifierLocation );
                    File.Delete( ApplicationUtilities.DefaultAppDataDirectory + Path.DirectorySeparatorChar + "ClassifierDB.sqlite3" );
                }
            }
            catch ( Exception ex )
            {
                MyLogger.Warn( ex.ToString() );
            }
        }

        /// <summary>
        /// Combine newClassifierSignature into our current signature if one exists, log an error if one doesn't exist.
        /// </summary>
        private void CombineClassifiers( ClassifierSignature newClassifierSignature )
        {
            // The existing signature absorbs the new one through Combine, and the existing object
            // is the one that is kept and saved.
            ClassifierSignature oldClassifierSignature = GetClassifier( newClassifierSignature );

            if ( null != oldClassifierSignature )
            {
                bool foundItem = oldClassifierSignature.Combine( newClassifierSignature );

                // This finds the same entry by name as above, so the merged signature is removed
                // and re-added at the end of the list.
                MyClassifierList.Remove( GetClassifier( newClassifierSignature ) );

                MyClassifierList.Add( oldClassifierSignature );

                SaveObj( MyClassifierList, MyUserDefinedClassifierLocation );
            }
            else
            {
                // With no matching name nothing is added or saved, and the new signature is
                // dropped after the log entry.
                MyLogger.Fatal( "CombineClassifiers: oldClassifierSignature not found" );
            }
        }

        /// <summary>
        /// Initialize our SweepCollection
        /// </summary>
        private void InitializeDataWindow()
        {
            // The old collection is emptied before it is replaced, in case the density view or
            // another holder still references it.
            if ( null != MyClassifySweepCollection )
            {
                MyClassifySweepCollection.Clear();
            }

            MyClassifySweepCollection = new ClassifySweepCollection();

            // The capacity comes from settings, and UpdateClassifySweepCollection reapplies it
            // before each add, because the collection does not watch the setting itself.
            MyClassifySweepCollection.MyMaxSweeps = Settings.Default.SweepsInClassifySweepCollection;
        }

        /// <summary>
        /// Initializes our DensityOutlineCreator to default values.
        /// </summary>
        private void InitializeDensityOutlineCreator()
        {
            MyDensityOutlineCreator = null;

            MyDensityOutlineCreator = new DensityOutlineCreator();

            // The noise floor is taken from the device model, so this needs the incoming sweep
            // collection to be initialized.
            MyDensityOutlineCreator.MyNoiseFloor = IncomingSweepCollection.Instance.MyDeviceModel.MyExpectedNoiseFloorRssi;
        }

        private void InitializeClassificationEngine()
        {
            List<ClassifierSignature> sigNatureList = CurrentlyActiveClassifiers;
        }

        /// <summary>
        /// Re-initialize the classified device collection.
        /// </summary>
        private void InitializeClassifiedDeviceCollection()
        {
            if ( null != MyClassifiedDeviceCollection )
            {
                MyClassifiedDeviceCollection.Clear();
            }

            // A fresh collection replaces the old one, and ConfigureDensityViewController passes
            // it to the view.
            MyClassifiedDeviceCollection = new ClassifiedDeviceCollection();
        }

        /// <summary>
        /// Collects the currently enabled classifiers and stores their names in the settings.
        /// </summary>
        private List<ClassifierSignature> CurrentlyActiveClassifiers
        {
            get
            {
                // Every read has a side effect: Settings.ActiveSignatures is rewritten to the
                // names of the enabled signatures. The null check always passes, because
                // MyClassifierList never returns null.
                List<ClassifierSignature> currentActiveClassifiers = new List<ClassifierSignature>();

                if ( null != MyClassifierList )
                {
                    currentActiveClassifiers = FindAllEnabledClassifiers();
                    SaveCurrentActiveClassifiers( currentActiveClassifiers );
                }
                return currentActiveClassifiers;
            }
        }

        private static void SaveCurrentActiveClassifiers( IEnumerable<ClassifierSignature> classifierSignatureList )
        {
            // Settings.Default.ActiveSignatures must be non-null here, which
            // EnsureNonNullActiveSignaturesSetting provides. The names are written in list order,
            // and the settings are not saved to disk here.
            Settings.Default.ActiveSignatures.Clear();
            foreach ( ClassifierSignature classifierSignature in classifierSignatureList )
            {
                if ( classifierSignature.IsEnabled )
                {
                    Settings.Default.ActiveSignatures.Add( classifierSignature.MyName );
                }
            }
        }

        /// <summary>
        /// Clean up DataWindow behavior upon closing.
        /// </summary>
        private void UninitializeDataWindow()
        {
            // This matches the subscriptions made in the constructor. Without it DataWindow keeps
            // this controller alive and keeps starting background refreshes.
            DataWindow.Instance.WispyDataAlteredEvent.MyEvent -= DataWindow_WispyDataAlteredEvent;
            DataWindow.Instance.TimeSpanAlteredEvent.MyEvent -= DataWindow_TimeSpanAlteredEvent;
        }

        private void UpdateClassifySweepCollection( IEnumerable<SweepData> sweepsToInsert )
        {
            // A null sequence leaves the collection untouched, capacity setting included.
            if ( null != sweepsToInsert )
            {
                // ClassifySweepCollection doesn't listen for anything, so it doesn't know when the size is updated.  Let it know
                MyClassifySweepCollection.MyMaxSweeps = Settings.Default.SweepsInClassifySweepCollection;
                MyClassifySweepCollection.AddSweeps( sweepsToInsert );
            }
        }

        /// <summary>
        /// Rebuilds the classify sweep collection and the density outline, run on its own thread.
        /// </summary>
        private void UpdateClassificationValuesInBackground()
        {
            // Holding m_Lock keeps this refresh from overlapping Reconfigure or another refresh.
            // Before Reconfigure the collection or creator is null, and the resulting
            // NullReferenceException is only logged.
            lock ( m_Lock )
            {
                try
                {
                    RefreshClassifySweepCollection();
                    CalculateDensityOutline();
                }
                catch ( NullReferenceException ex )
                {
                    MyLogger.Warn( ex.ToString() );
                }
            }
        }

        /// <summary>
        /// Replaces the sweeps of the classify sweep collection with a copy of the current sweeps.
        /// </summary>
        private void RefreshClassifySweepCollection()
        {
            // The collection is rebuilt completely from DataWindow's current sweeps on each
            // time-span change, rather than updated incrementally.
            MyClassifySweepCollection.Clear();
            List<SweepData> sweeps = DataWindow.Instance.GetSweepCollectionClone();
            MyClassifySweepCollection.AddSweeps( sweeps );
        }

        private void CalculateDensityOutline()
        {
            // The outline is recomputed from the collection's normalized density map, and
            // CreateUserDefinedClassifier later reads its amplitude and density arrays.
            MyDensityOutlineCreator.CalculateOutline( MyClassifySweepCollection.MyNormalizedDensityMap );
        }

        private void ConfigureDensityViewController()
        {
            // When no density view is set, these calls go to a throwaway NullDensityView.
            MyDensityView.ConfigureForIsc();
            MyDensityView.MyClassifiedDeviceCollection = MyClassifiedDeviceCollection;
            MyDensityView.MyDensityOutlineCreator = MyDensityOutlineCreator;
        }

        /// <summary>
        /// Removes duplicate classifiers, those with the same name, category and dimensions as an earlier one.
        /// </summary>
        private void ValidateClassifiers()
        {
            // The first occurrence wins, and later entries that match it are dropped.
            // MyClassifierList is replaced by a new list object, so references to the old list are
            // not updated.
            if ( null != MyClassifierList )
            {
                List<ClassifierSignature> temp = new List<ClassifierSignature>( MyClassifierList );
                MyClassifierList = new List<ClassifierSignature>();

                foreach ( ClassifierSignature b in temp )
                {
                    bool contains = false;
                    foreach ( ClassifierSignature a in MyClassifierList )
                    {
                        // Example: a default "A" and its copy in the user file with the same
                        // category, center-frequency count, width and height leave one "A". A
                        // second "A" with a different width is kept as well.
                        if ( a.MyName == b.MyName && a.MySignatureCategory == b.MySignatureCategory && a.MyCenterFreqArray.Count == b.MyCenterFreqArray.Count && a.MyWidth == b.MyWidth && a.MyHeight == b.MyHeight )
                        {
                            contains = true;
                            break;
                        }
                    }

                    if ( contains ) { continue; }

                    MyClassifierList.Add( b );
                }
            }
        }
        #endregion
    }
}
