/*
 * Links the classifier manager view, the classifier data store and the live sweep session so that
 * signature classifiers can be loaded, created, edited, enabled and deleted. The constructor loads
 * user and system classifiers into one dictionary keyed by integer (user-defined entries are
 * offset by 1000) and builds one block view per entry. Block events flow back into handlers that
 * change the classifier objects, write them to the database and rebuild the blocks. After each
 * change EnumerateClassifiers raises ActiveClassifierCollectionChanged and stores the enabled
 * names in the settings.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security;
using System.Text;
using System.Windows.Forms;
using RalnoVan.Cryptology;
using RalnoVan.Diagnostics;
using RalnoVan.Model;
using RalnoVan.Model.Classification;
using RalnoVan.Model.Classification.Domain;
using RalnoVan.Model.TimeWindow;
using RalnoVan.View;
using RalnoVan.View.Classifier;
using RalnoVan.WiSpy;
using RalnoVan.Utils;
using Classifier = RalnoVan.Model.Classification.Domain.Classifier;
using Control = System.Windows.Forms.Control;
using Timer = System.Threading.Timer;
using RalnoVan.Settings;

namespace RalnoVan.Controller.DeviceClassification {
    /// <summary>
    /// Handles all the processing between the view and model for the Classifier View and Model.
    /// Observes the view and model for changes and updates the opposite accordingly.  
    /// Ex. If the model changes the view will be updated to reflect the change while if the view
    /// changes the model will be updated to reflect the change.
    /// </summary>
    public partial class SignatureCollectionController : IDisposable {

        /// <summary>
        /// Raised only when the master slider moves, after ItsMasterSliderValue has already been
        /// updated, so subscribers can read the new value.
        /// </summary>
        public readonly RegisteredEventHandler<EventArgs> ClassificationStateChangedEvent = new RegisteredEventHandler<EventArgs>();
        /// <summary>
        /// Raised by EnumerateClassifiers after every change to the collection, with the enabled or
        /// display-all classifiers; the list may be empty.
        /// </summary>
        public RegisteredEventHandler<ActiveClassifierCollectionChangedEventArgs> ActiveClassifierCollectionChanged = new RegisteredEventHandler<ActiveClassifierCollectionChangedEventArgs>();
        /// <summary>
        /// Raised when a block's selection toggles, and on deletion of an enabled classifier with
        /// ItsSelectedFlag false so listeners drop it.
        /// </summary>
        public RegisteredEventHandler<ClassifierSignatureChangedEventArgs> ClassifierSelectedStateChangedEvent = new RegisteredEventHandler<ClassifierSignatureChangedEventArgs>();

        /// <summary>
        /// Filled only by EnumerateBlockViews; UpdateBlockBandStates reads it, so it stays null
        /// until the blocks have been built once.
        /// </summary>
        private List<ClassifierSignatureBlock> itsClassifierBlocks;

        /// <summary>
        /// Used as a file path: if a file exists here, InitializeSystemClassifierLibrary imports it
        /// into the user database and then deletes it.
        /// </summary>
        private readonly string itsSignatureCollectionLibraryPath;
        /// <summary>
        /// Keys are the classifier id for system entries and id + 1000 for user-defined ones, e.g.
        /// user id 7 is stored under 1007.
        /// </summary>
        private Dictionary<int, Classifier> itsClassifiers;

        /// <summary>
        /// Built from the executable directory and exposed only through ItsDefaultSignatureXmlPath.
        /// </summary>
        private readonly string itsTempFilePath;
        private ClassifierDataStore itsClassifierDataStore;
        private ClassifierSignatureManagerView itsClassifierManagerView;
        private DataStore itsDataStore;
        private DataWindow itsDataWindow;
        /// <summary>
        /// Static, so every new controller replaces the logger that all instances share.
        /// </summary>
        private static Logger itsLogger;
        /// <summary>
        /// Holds the slider position mapped to the range 0.25 upward in steps of 0.25; see
        /// HandleMasterSliderValueChanged.
        /// </summary>
        private float itsMasterSliderValue;
        private OutlineController itsOutlineController;
        /// <summary>
        /// Each of these reads the current session info on every access, so the values follow
        /// session changes without caching.
        /// </summary>
        private float ItsFrequencyResolutionMhz { get { return itsDataStore.ItsSessionInfo.ItsFrequencyResolutionMhz; } }
        private float ItsMaxFrequencyMhz { get { return itsDataStore.ItsSessionInfo.ItsMaxFrequencyMhz; } }
        private float ItsMinFrequencyMhz { get { return itsDataStore.ItsSessionInfo.ItsMinFrequencyMhz; } }

        /// <summary>
        /// Only references are stored here; the order of the last two calls matters, because
        /// InitializeClassifierUI loads the library and builds the blocks before the slider handler
        /// is attached.
        /// </summary>
        public SignatureCollectionController(DataStore dataStore, DataWindow dataWindow, OutlineController outlineController, ClassifierSignatureManagerView managerView, ClassifierDataStore classifierDataStore) {
            var temp = Path.GetDirectoryName(Application.ExecutablePath) + Path.DirectorySeparatorChar + "SignatureCollection"
                + Path.DirectorySeparatorChar + "Temp" + Path.DirectorySeparatorChar + "SignatureCollection";
            itsTempFilePath = temp;

            // GetDirectoryName drops the last segment of the per-user application data path before
            // the folder name is appended.
            itsSignatureCollectionLibraryPath = Path.GetDirectoryName(Application.LocalUserAppDataPath) + Path.DirectorySeparatorChar + "SignatureCollection";

            itsDataStore = dataStore;
            itsDataWindow = dataWindow;

            itsClassifierManagerView = managerView;
            itsOutlineController = outlineController;
            // Must be set before InitializeClassifierUI, which reads both databases through this
            // store.
            ItsClassifierDataStore = classifierDataStore;
            itsLogger = new Logger(this);

            InitializeClassifierUI();

            AddClassifierManagerViewHandlers();
        }

        /// <summary>
        /// Saves first, then reads the classifier back by name so the dictionary holds the stored
        /// copy, which carries the id the database assigned.
        /// </summary>
        private void SaveNewClassifier(Classifier classifier) {
            ItsClassifierDataStore.SaveClassifier(classifier);
            // The lookup is by name in the user database, so a name shared by another user
            // classifier may return that one instead.
            Classifier storedClassifier = ItsClassifierDataStore.GetClassifierByName(classifier.ItsName, ClassifierDatabaseManager.ClassifierDatabase.UserSignatures);
            storedClassifier.ItsUserDefinedFlag = true;
            // The + 1000 offset keeps user keys apart from system keys; Add throws if that key is
            // already present.
            ItsClassifiers.Add(storedClassifier.ItsId.Value + 1000, storedClassifier);
            // The view is notified first, then the blocks are rebuilt so the new classifier gets
            // its own block.
            EnumerateClassifiers();
            UpdateDisplay();
        }

        /// <summary>
        /// Picks the target database from ItsUserDefinedFlag and returns the store's result, which
        /// callers put back into ItsClassifiers in place of the argument.
        /// </summary>
        private Classifier UpdateClassifier(Classifier classifier) {
            if (classifier == null)
                throw new ArgumentNullException("classifier");

            if (classifier.ItsUserDefinedFlag) {
                // Save to user library
                return ItsClassifierDataStore.UpdateClassifier(classifier, ClassifierDatabaseManager.ClassifierDatabase.UserSignatures);
            }

            // Save to system library.
            return ItsClassifierDataStore.UpdateClassifier(classifier,
                ClassifierDatabaseManager.ClassifierDatabase.RalnovanSignatures);
        }

        /// <summary>
        /// Converts bin indices to MHz and bundles the current sweep history with device
        /// calibration into one sample.
        /// </summary>
        private ClassifierSample CreateClassifierSample(float startIndex, float stopIndex) {
            // Frequency = index × resolution + minimum; e.g. index 10, resolution 0.5 and minimum
            // 2400 give 2405 MHz.
            var startMhz = startIndex * itsDataStore.ItsSessionInfo.ItsFrequencyResolutionMhz + itsDataStore.ItsSessionInfo.ItsMinFrequencyMhz;
            var stopMhz = stopIndex * itsDataStore.ItsSessionInfo.ItsFrequencyResolutionMhz + itsDataStore.ItsSessionInfo.ItsMinFrequencyMhz;
            // The hardware version doubles as the device id, and its enum name becomes the device
            // name.
            var device = new Device((long)itsDataStore.ItsSessionInfo.ItsHardwareVersion);
            device.ItsName = Enum.GetName(typeof(HardwareVersion), device.ItsId);
            device.ItsAmplitudeOffset = itsDataStore.ItsSessionInfo.ItsAmplitudeOffsetDbm;
            device.ItsAmplitudeResolution = itsDataStore.ItsSessionInfo.ItsAmplitudeResolutionDbm;
            var sample = new ClassifierSample {
                ItsSampleStartMhz = startMhz,
                ItsSampleStopMhz = stopMhz,
                ItsSweepStartMhz =  itsDataStore.ItsSessionInfo.ItsMinFrequencyMhz,
                ItsSweepStopMhz = itsDataStore.ItsSessionInfo.ItsMaxFrequencyMhz,
                ItsFrequencyResolutionMhz = itsDataStore.ItsSessionInfo.ItsFrequencyResolutionMhz,
                ItsDevice = device,
            };
            // Passes the data window head time and a limit of 150, so the sweeps come from before
            // the moment currently shown.
            sample.AddSweeps(itsDataStore.GetLimitedSweepDataBeforeTime(itsDataWindow.ItsHeadTime, 150).ToList());
            return sample;
        }

        /// <summary>
        /// Builds the outline from the outline controller's current inflection and utilisation
        /// lines between the two indices, then attaches one sample from the live data.
        /// </summary>
        private Classifier CreateClassifier(string name, ClassifierCategory category, int freqStartIndex, int freqStopIndex) {
            var outlineInflections = itsOutlineController.ItsOutlineInflectionLine;
            var outlineUtilizations = itsOutlineController.ItsOutlineUtilitzationLine;
            var classifier = new Classifier {
                ItsName = name,
                ItsCategory = category,
                ItsEnabledFlag = Settings.Settings.ActiveSignatures?.Contains(name) ?? true,
                ItsUserDefinedFlag = true,
                ItsScaleMhz = ItsFrequencyResolutionMhz,
            };
            // Initialize takes the minimum frequency so that the index range can be placed in MHz.
            classifier.Initialize(outlineInflections, outlineUtilizations, freqStartIndex, freqStopIndex, ItsMinFrequencyMhz);
            // This overrides the enabled value taken from the settings above, so a newly created
            // classifier always starts enabled.
            classifier.ItsEnabledFlag = true;

            // Indices are passed as floats, so CreateClassifierSample computes fractional MHz
            // without truncation.
            var sample = CreateClassifierSample(freqStartIndex, freqStopIndex);
            classifier.AddSample(sample);
            return classifier;
        }

        /// <summary>
        /// Compares each sample of the first classifier with the first sample of the second; every
        /// pass overwrites the flag, so the result comes from the last sample, and false is
        /// returned when there are no samples.
        /// </summary>
        private bool CheckAddClassifierValidity(Classifier classifier, Classifier otherClassifier) {
            bool classifiersAreSimilarEnough = false;
            ClassifierSample otherSample = otherClassifier.ItsSamples.FirstOrDefault();
            foreach (ClassifierSample sample in classifier.ItsSamples) {
                float startDifference = Math.Abs(sample.ItsSampleStartMhz - otherSample.ItsSampleStartMhz);
                float stopDifference = Math.Abs(sample.ItsSampleStopMhz - otherSample.ItsSampleStopMhz);
                // Example: start differs by 1 MHz and stop by 2 MHz, giving an average of 1.5.
                float averageDiffernce = (startDifference + stopDifference) / 2;
                // The tolerance is 10% of the width; a 20 MHz wide classifier allows 2, so the 1.5
                // above counts as similar.
                classifiersAreSimilarEnough = classifier.GetWidthMhz() * 0.1 >= averageDiffernce;
            }
            return classifiersAreSimilarEnough;
        }

        /// <summary>
        /// Returns true as soon as any start frequency lies within the inclusive session range, and
        /// false when the array is empty.
        /// </summary>
        private bool IsFullyInBounds(Classifier classifier) {
            foreach (var itsStartFrequency in classifier.ItsStartFrequencies) {
                if (itsStartFrequency >= ItsMinFrequencyMhz && itsStartFrequency <= ItsMaxFrequencyMhz)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// A plain click only refreshes the block; holding Control also flips ItsDisplayAllFlag,
        /// which changes GetActiveClassifiers and so the active collection.
        /// </summary>
        private void HandleToggleClassifierSelected(object sender, ClassifierSignatureChangedEventArgs e) {
            Classifier classifier;
            if (!ItsClassifiers.TryGetValue(e.ItsClassifierKey, out classifier))
                return;

            // EnumerateClassifiers must run here because display-all classifiers count as active
            // even when disabled.
            if (e.ItsControlKeyFlag) {
                classifier.ItsDisplayAllFlag = !classifier.ItsDisplayAllFlag;
                EnumerateClassifiers();
            }

            // Now send to front end so that the block view will be updated so 
            // we keep a logical display to the user.
            ClassifierSignatureBlock toggledBlock = itsClassifierManagerView.UpdateBlock(e.ItsClassifierKey);

            // The key, name and selected state come from the block the view returns, and the line
            // data comes from the model.
            ClassifierSelectedStateChangedEvent.Raise(this, new ClassifierSignatureChangedEventArgs() {
                ItsClassifierKey = toggledBlock.ItsClassifierKey,
                ItsNewClassifierName = toggledBlock.ItsClassifierName,
                ItsSelectedFlag = toggledBlock.ItsSelectedFlag,
                ItsFreqRes = classifier.ItsScaleMhz,
                ItsSignatureHeight = classifier.GetNormalizedHeightRssi(),
                ItsSignatureRssiLine = classifier.ItsLine.Select(y => (int)y).ToArray(),
                ItsInBoundsFlag = IsFullyInBounds(classifier),
            });
        }

        /// <summary>
        /// Sender must be the block itself, since it is cast directly to read the key.
        /// </summary>
        private void HandleClassifierDelete(object sender, EventArgs e) {
            ClassifierSignatureBlock sendingBlock = (ClassifierSignatureBlock)sender;

            Classifier selectedClassifier;
            if (!ItsClassifiers.TryGetValue(sendingBlock.ItsClassifierKey, out selectedClassifier))
                return;

            // Only enabled classifiers may be shown, so only those need a deselect event before
            // they disappear.
            if (selectedClassifier.ItsEnabledFlag) {
                //Now send to front end so that the block view will be updated so 
                //we keep a logical display to the user.
                ClassifierSelectedStateChangedEvent.Raise(this, new ClassifierSignatureChangedEventArgs() {
                    ItsClassifierKey = sendingBlock.ItsClassifierKey,
                    ItsNewClassifierName = selectedClassifier.ItsName,
                    ItsFreqRes = selectedClassifier.ItsScaleMhz,
                    ItsSignatureRssiLine = selectedClassifier.ItsLine.Select(y => (int)y).ToArray(),
                    ItsSignatureHeight = selectedClassifier.GetNormalizedHeightRssi(),
                    ItsInBoundsFlag = IsFullyInBounds(selectedClassifier),
                    ItsSelectedFlag = false,
                });
            }

            // HandleDeletionRequest returns early for system classifiers, but the two lines after
            // it still detach and remove the block from the view.
            HandleDeletionRequest(sendingBlock.ItsClassifierKey);
            RemoveClassifierFromBlockViews(sendingBlock);
            // Handlers are detached before the block is removed, so a removed block cannot call
            // back into this controller.
            itsClassifierManagerView.RemoveBlock(sendingBlock);
        }

        /// <summary>
        /// Updates model and block together, then saves and replaces the dictionary entry with the
        /// object the store returns.
        /// </summary>
        private void HandleToggleClassifierEnable(object sender, ClassifierSignatureChangedEventArgs e) {
            Classifier classifier;
            if (!ItsClassifiers.TryGetValue(e.ItsClassifierKey, out classifier))
                return;

            // Update the UI.
            var classifierBlockView = (ClassifierSignatureBlock)sender;
            // The flag is set before the bitmap is redrawn and before the save, so both see the
            // new state.
            classifier.ItsEnabledFlag = e.ItsEnableFlag;
            classifierBlockView.IsEnabled = e.ItsEnableFlag;
            // The trace is recalculated from the classifier line, with the block image size used
            // for centring.
            classifierBlockView.SetClassifierBitmap(GetClassifierTrace(classifierBlockView, classifier));

            // Written to the user or the system database according to ItsUserDefinedFlag.
            var updatedClassifier = UpdateClassifier(classifier);
            // Keyed by the block's key, which equals e.ItsClassifierKey used in the lookup above.
            ItsClassifiers[classifierBlockView.ItsClassifierKey] = updatedClassifier;
            EnumerateClassifiers();
        }

        /// <summary>
        /// Fires while the threshold is being dragged and only updates the block; the classifier
        /// and database change only in HandleLineThreshChanged.
        /// </summary>
        private void HandleClassifierConfidenceChanged(object sender, ClassifierSignatureChangedEventArgs e) {
            Classifier classifier;
            if (!ItsClassifiers.TryGetValue(e.ItsClassifierKey, out classifier))
                return;

            var classifierBlockView = (ClassifierSignatureBlock)sender;
            // BindThreshold is called after ItsConfidence is set so the block shows the new value.
            classifierBlockView.ItsConfidence = e.ItsConfidenceThreshold;
            classifierBlockView.BindThreshold();
        }

        private void HandleClassifierNameChanged(object sender, ClassifierSignatureChangedEventArgs e) {
            ChangeClassifierNameRequest(e.ItsNewClassifierName, e.ItsClassifierKey);
        }

        /// <summary>
        /// Commits the threshold: it copies it to the model, saves it and notifies listeners; the
        /// key is read from the block, not from the event args.
        /// </summary>
        private void HandleLineThreshChanged(object sender, ClassifierSignatureChangedEventArgs e) {
            Classifier classifier;
            var classifierBlockView = (ClassifierSignatureBlock)sender;
            if (!ItsClassifiers.TryGetValue(classifierBlockView.ItsClassifierKey, out classifier))
                return;

            // ItsConfidenceThreshold from the event becomes the classifier's ItsConfidence before
            // the save.
            classifier.ItsConfidence = e.ItsConfidenceThreshold;

            // The returned instance replaces the old one in the dictionary in the next step.
            var updatedClassifier = UpdateClassifier(classifier);

            ItsClassifiers[classifierBlockView.ItsClassifierKey] = updatedClassifier;
            EnumerateClassifiers();
        }

        /// <summary>
        /// Maps the slider integer to a multiplier: 0 gives 0.25, 3 gives 1.0 and 4 gives 1.25.
        /// </summary>
        private void HandleMasterSliderValueChanged(object sender, MasterSliderValueEventArgs e) {
            // InitializeClassifierUI applies the inverse, (value − 0.25) × 4, so the slider starts
            // where it was saved.
            ItsMasterSliderValue = (e.ItsMasterValue / 4f) + .25f;

            ClassificationStateChangedEvent.Raise(this, EventArgs.Empty);
        }

        /// <summary>
        /// The view returns the blocks it removed, and each is detached so old blocks no longer
        /// raise into this controller.
        /// </summary>
        private void ClearClassifierView() {
            foreach (ClassifierSignatureBlock block in itsClassifierManagerView.ClearClassifiers()) {
                RemoveClassifierFromBlockViews(block);
            }
        }

        #region Private Serialization Methods

        /// <summary>
        /// Writes label/value pairs separated by commas; list values are joined with "; " so they
        /// stay in a single comma field.
        /// </summary>
        private static StringBuilder ClassifierToStringBuilder(Classifier signature) {
            var sb = new StringBuilder();
            sb.Append("ClassifierName:,").Append(signature.ItsName).Append(",");
            sb.Append("Classifier Category:,").Append(signature.ItsCategory).Append(",");
            sb.Append("Is User Defined:,").Append(signature.ItsUserDefinedFlag ? "true" : "false").Append(",");
            sb.Append("Freq Resolution:,").Append(signature.ItsScaleMhz.ToString(CultureInfo.InvariantCulture)).Append(",");
            sb.Append("Signature Width:,").Append(signature.GetWidthMhz()).Append(",");
            sb.Append("Signature Height:,").Append(signature.GetNormalizedHeightRssi()).Append(",");
            sb.Append("First Max Index:,").Append(signature.GetLineFirstMaxIndex()).Append(",");
            // Frequencies and line values use the invariant culture, so decimal separators are
            // never commas that would split fields.
            sb.Append("Frequency Line:,").Append(string.Join("; ", signature.ItsStartFrequencies.Select(y => y.ToString(CultureInfo.InvariantCulture)).ToArray())).Append(",");
            sb.Append("Signature Line:,").Append(string.Join("; ", signature.ItsLine.Select(y => y.ToString(CultureInfo.InvariantCulture)).ToArray())).Append(",");
            sb.Append("Confidence Level:,").Append(signature.ItsConfidence).Append(",");

            return sb;
        }

        #endregion Private Serialization Methods

        #region Properties

        private string ItsUserSignatureLibraryPath { get { return itsSignatureCollectionLibraryPath; } }

        private string ItsDefaultSignatureXmlPath { get { return itsTempFilePath; } }

        /// <summary>
        /// Set once in the constructor; every database read and write in this class goes through
        /// it.
        /// </summary>
        protected ClassifierDataStore ItsClassifierDataStore {
            get { return itsClassifierDataStore; }
            set { itsClassifierDataStore = value; }
        }

        /// <summary>
        /// The getter creates an empty dictionary on first access, so reading through this property
        /// never yields null.
        /// </summary>
        private Dictionary<int, Classifier> ItsClassifiers {
            get { return itsClassifiers ?? (itsClassifiers = new Dictionary<int, Classifier>()); }
            set { itsClassifiers = value; }
        }

        private DataStore ItsDataStore {
            get { return itsDataStore; }
            set { itsDataStore = value; }
        }

        private DataWindow ItsDataWindow {
            get { return itsDataWindow; }
            set { itsDataWindow = value; }
        }

        private static Logger ItsLogger {
            get { return itsLogger; }
            set { itsLogger = value; }
        }

        /// <summary>
        /// Public for reading; only the slider handler and InitializeClassifierUI write it.
        /// </summary>
        public float ItsMasterSliderValue {
            get { return itsMasterSliderValue; }
            private set { itsMasterSliderValue = value; }
        }

        private OutlineController ItsOutlineController {
            get { return itsOutlineController; }
            set { itsOutlineController = value; }
        }

        /// <summary>
        /// Return a list of all currently displayed classifier signatures
        /// </summary>
        private List<Classifier> GetActiveClassifiers() {
            // A classifier counts as active when it is enabled or when Control-selection has set
            // ItsDisplayAllFlag on it.
            return ItsClassifiers.Values.ToList().FindAll(signature => signature.ItsEnabledFlag || signature.ItsDisplayAllFlag);
        }

        /// <summary>
        /// get a list of the names of all non ralnovan signatures
        /// </summary>
        private IList<string> GetUserStoredClassifierNames() {
            // Lists only user-defined names; the new-classifier form receives this list.
            IList<string> userDefinedClassifierNames = new List<string>();

            foreach (var classifier in ItsClassifiers.Values) {
                if (classifier.ItsUserDefinedFlag == false)
                    continue;

                userDefinedClassifierNames.Add(classifier.ItsName);
            }
            return userDefinedClassifierNames;
        }

        public ClassifierSignatureManagerView ItsClassifierManagerView {
            get { return itsClassifierManagerView; }
            set { itsClassifierManagerView = value; }
        }

        /// <summary>
        /// Initial ui refresh
        /// </summary>
        public void Reconfigure() {
            // The event is raised before band states are recomputed, and UpdateBlockBandStates
            // requires the blocks to exist already.
            EnumerateClassifiers();
            UpdateBlockBandStates();
        }

        #endregion Properties

        #region Private Methods

        /// <summary>
        /// The saved slider value is read first so the view default is set before any classifiers
        /// are loaded or shown.
        /// </summary>
        private void InitializeClassifierUI() {
            ItsMasterSliderValue = Settings.Settings.MasterSliderValue;
            // Example: a stored value of 1.0 gives (1.0 − 0.25) × 4 = 3 on the slider.
            itsClassifierManagerView.ItsMasterSliderDefaultValue = (int)((itsMasterSliderValue - 0.25f) * 4);
            ReconfigureClassificationState();

            UpdateDisplay();
        }

        /// <summary>
        /// Loading fills ItsClassifiers from both databases, and deduplication then rebuilds it, so
        /// loading must come first.
        /// </summary>
        private void ReconfigureClassificationState() {
            InitializeSystemClassifierLibrary();
            RemoveDuplicateClassifiers();
        }

        #region Event Handler Setup methods

        /// <summary>
        /// Only the slider event is attached here; block events are attached per block in
        /// EnumerateBlockViews.
        /// </summary>
        private void AddClassifierManagerViewHandlers() {
            itsClassifierManagerView.MasterSliderValueChangedEvent.ItsEvent +=
                HandleMasterSliderValueChanged;
        }

        #endregion Event Handler Setup methods

        /// <summary>
        /// Rebuilds the dictionary from scratch, user entries first, so system entries whose id is
        /// already a key are skipped.
        /// </summary>
        private void InitializeSystemClassifierLibrary() {
            // Load classifiers from the system database.
            ItsClassifiers = new Dictionary<int, Classifier>();

            try {
                IList<Classifier> classifierList;

                // A library file found at this path is imported into the user database and then
                // deleted; otherwise the database is read directly.
                if (File.Exists(ItsUserSignatureLibraryPath))
                    classifierList = DeserializeClassifierLibraryFromFile(ItsUserSignatureLibraryPath, ClassifierDatabaseManager.ClassifierDatabase.UserSignatures);
                else
                    classifierList = GetClassifierLibrary(ClassifierDatabaseManager.ClassifierDatabase.UserSignatures);

                // System classifiers always come from the database; the file path is only used for
                // the user library.
                var classifierListFromDb = GetClassifierLibrary(ClassifierDatabaseManager.ClassifierDatabase.RalnovanSignatures);

                foreach (var classifier in classifierList) {
                    // The check uses the raw id, but the entry is stored at id + 1000.
                    var classifierId = (int)classifier.ItsId;
                    if (ItsClassifiers.ContainsKey(classifierId))
                        continue;

                    classifier.ItsUserDefinedFlag = true;
                    // Example: user id 5 is stored under key 1005, so a system classifier with id
                    // 1005 would then be skipped in the next loop.
                    ItsClassifiers.Add(classifierId + 1000, classifier);
                }

                foreach (var classifier in classifierListFromDb) {
                    var classifierId = (int)classifier.ItsId;
                    // System entries are stored under their raw id, with no offset.
                    if (ItsClassifiers.ContainsKey(classifierId))
                        continue;

                    classifier.ItsUserDefinedFlag = false;
                    ItsClassifiers.Add(classifierId, classifier);
                }
            } catch (NullReferenceException nullex) {
                // Only null-related exceptions are caught and logged; the dictionary keeps
                // whatever was added before the failure.
                itsLogger.Warn(nullex);
            } catch (ArgumentNullException argnullex) {
                itsLogger.Warn(argnullex);
            }
        }

        /// <summary>
        /// Rebuilds the dictionary in its old order, keeping the first of each group that match on
        /// key, name, category, array lengths and normalised height.
        /// </summary>
        private void RemoveDuplicateClassifiers() {
            if (ItsClassifiers == null)
                return;

            // The values are copied before the dictionary is replaced, so iteration is not
            // affected by the Adds below.
            var classifiers = ItsClassifiers.Values.ToList();
            ItsClassifiers = new Dictionary<int, Classifier>();

            foreach (var classifier in classifiers) {
                var duplicateFound = false;
                var classifierId = classifier.ItsId.Value;

                foreach (var pair in ItsClassifiers) {
                    try {
                        // The kept entry's key is compared with the raw id, and other fields must
                        // match exactly, including a float equality on height.
                        if (pair.Key == classifierId
                            && pair.Value.ItsName == classifier.ItsName
                            && pair.Value.ItsCategory == classifier.ItsCategory
                            && pair.Value.ItsStartFrequencies.Length == classifier.ItsStartFrequencies.Length
                            && pair.Value.ItsLine.Length == classifier.ItsLine.Length
                            && pair.Value.GetNormalizedHeightRssi() == classifier.GetNormalizedHeightRssi()) {
                            duplicateFound = true;
                            break;
                        }
                    } catch (NullReferenceException nullex) {
                        // A null field during comparison is logged and that pair counts as not a
                        // duplicate.
                        itsLogger.Warn(nullex.Message);
                    }
                }

                if (duplicateFound)
                    continue;

                // Re-applies the key scheme: + 1000 for user-defined, raw id for system.
                ItsClassifiers.Add(classifier.ItsUserDefinedFlag ? classifierId + 1000 : classifierId, classifier);
            }
        }

        /// <summary>
        /// Does nothing for unknown keys or for system classifiers; otherwise it removes the entry
        /// from the dictionary and, when it has an id, from the database.
        /// </summary>
        private void HandleDeletionRequest(int key) {
            Classifier classifierToRemove;
            var classifierStillExists = ItsClassifiers.TryGetValue(key, out classifierToRemove);
            if (!classifierStillExists)
                return;

            // We don't want to delete system classifiers since they're not re-downloadable
            if (!classifierToRemove.ItsUserDefinedFlag)
                return;

            // Then remove the classifier from the collections.
            ItsClassifiers.Remove(key);

            // Before deleting this classifier from the database, we need to ensure the deleted
            // classifier isn't simply temporary.
            if (classifierToRemove.ItsId != null)
                ItsClassifierDataStore.RemoveClassifier(classifierToRemove.ItsId.Value);

            // Listeners get the reduced active set before the blocks are rebuilt without the
            // deleted one.
            EnumerateClassifiers();
            UpdateDisplay();
        }

        /// <summary>
        /// Block views are rebuilt only when a manager view is attached.
        /// </summary>
        private void UpdateDisplay() {
            if (itsClassifierManagerView != null)
                EnumerateBlockViews();
        }

        /// <summary>
        /// Returns only categories flagged as visible to users, as (id, name) pairs for the form.
        /// </summary>
        private IList<KeyValuePair<int, string>> GetClassifierCategoryKeyPairs() {
            return ClassifierDataStore.ItsClassifierCategories
                .ToList()
                .FindAll(c => c.ItsUserVisibleFlag)
                .Select(c => new KeyValuePair<int, string>((int)c.ItsId, c.ItsName))
                .ToList();
        }

        /// <summary>
        /// Runs the new-classifier dialog over the selected bin range, then creates, extends or
        /// replaces a classifier depending on the form's choices.
        /// </summary>
        public void HandleCreateNewClassifierRequest(object sender, StartStopIndicesEventArgs e) {
            // The form gets existing user names and visible categories; the classifier itself is
            // built only after OK.
            var classifierForm = new NewClassifierSignatureForm(GetUserStoredClassifierNames(), GetClassifierCategoryKeyPairs());

            try {
                // Any result other than OK leaves everything unchanged, and finally still disposes
                // the form.
                var result = classifierForm.ShowDialog();
                if (result != DialogResult.OK)
                    return;

                // Although named existing, this holds the name typed into the form for the new
                // classifier.
                var existingClassifierName = classifierForm.ItsNewClassifierName;
                var newClassifier = CreateClassifier(existingClassifierName,
                    ClassifierDataStore.ItsClassifierCategories
                        .ToList()
                        .Find(cc => cc.ItsId.Value == classifierForm.ItsNewClassifierCategoryId),
                    e.ItsStartFreqIndex, e.ItsStopFreqIndex);

                // Look for existing classifier.
                Classifier existingClassifier = null;
                int existingClassifierKey = default(int);

                // Name matching uses ordinal, case-sensitive Equals over user and system entries
                // alike, and stops at the first match.
                foreach (var pair in ItsClassifiers) {
                    if (pair.Value.ItsName.Equals(classifierForm.ItsNewClassifierName)) {
                        existingClassifierKey = pair.Key;
                        existingClassifier = pair.Value;
                        break;
                    }
                }

                // New name: saved only if no classifier already has that exact name.
                if (classifierForm.IsNameNew) {
                    // This is a completely new classifier, simply add it to the list.
                    if (existingClassifier != null)
                        return;

                    SaveNewClassifier(newClassifier);
                } else if (classifierForm.ItsAddToExistingClassifierFlag) {
                    // Extending requires a match by name; with none, nothing is saved or
                    // submitted.
                    if (existingClassifier == null)
                        return;

                    // The existing classifier's samples are compared against the first sample of
                    // the new one.
                    bool classifiersAreSimilar = CheckAddClassifierValidity(existingClassifier, newClassifier);
                    // Keeping the existing outline: a similar range adds nothing and returns,
                    // while a different range is appended as another sample.
                    if (classifierForm.ItsUseExistingOutlineFlag) {
                        if (classifiersAreSimilar)
                            return;

                        existingClassifier.AddSample(newClassifier.ItsSamples.First());
                    } else {
                        // Replacing the outline copies line, scale and utilisation limits, then
                        // AdjustTimeBase is used for a similar range and a new sample for a
                        // different one.
                        existingClassifier.ItsLine = newClassifier.ItsLine;
                        existingClassifier.ItsScaleMhz = newClassifier.ItsScaleMhz;
                        existingClassifier.ItsMinUtilization = newClassifier.ItsMinUtilization;
                        existingClassifier.ItsMaxUtilization = newClassifier.ItsMaxUtilization;
                        if (classifiersAreSimilar) {
                            AdjustTimeBase(existingClassifier, newClassifier);
                        } else {
                            existingClassifier.AddSample(newClassifier.ItsSamples.First());
                        }
                    }
                    // After saving, the dictionary entry is reloaded by id from the user database,
                    // so the key keeps the stored copy.
                    var updatedClassifier = ItsClassifierDataStore.UpdateClassifier(existingClassifier);
                    ItsClassifiers[existingClassifierKey] = ItsClassifierDataStore.GetClassifier(existingClassifier.ItsId.Value, ClassifierDatabaseManager.ClassifierDatabase.UserSignatures);
                } else {
                    // Otherwise any classifier with the same name is deleted through
                    // HandleDeletionRequest before the new one is saved; system classifiers are
                    // not removed by that call.
                    if (existingClassifier != null) {
                        // Replace existing classifier.
                        HandleDeletionRequest(existingClassifierKey);
                    }
                    // Add new classifier.
                    SaveNewClassifier(newClassifier);
                }

                // Reached by every branch that did not return early; it may show a submission
                // dialog.
                LogClassifierCreation(classifierForm, newClassifier);
            } finally {
                // The form is disposed on every path, including the early returns inside the try
                // block.
                classifierForm.Dispose();
            }
        }

        /// <summary>
        /// True when any classifier's id equals the key; ItsId must be non-null on every item.
        /// </summary>
        private bool ClassifierCategoryExists(IList<Classifier> classifiers, int key) {
            return classifiers.Any(signature => signature.ItsId.Value == key);
        }

        /// <summary>
        /// Renames in place under the same key; the remove and re-add keep the dictionary entry
        /// pointing at the same object.
        /// </summary>
        private void ChangeClassifierNameRequest(string newClassifierName, int key) {
            Classifier existingClassifier;
            var classifierExists = ItsClassifiers.TryGetValue(key, out existingClassifier);
            if (!classifierExists)
                return;

            // Remove existing
            ItsClassifiers.Remove(key);

            // Add new
            existingClassifier.ItsName = newClassifierName;
            // The key does not change, so block views and listeners keep referring to it.
            ItsClassifiers.Add(key, existingClassifier);

            // Update in the Database
            ItsClassifierDataStore.SaveClassifier(existingClassifier);

            EnumerateClassifiers();
        }

        /// <summary>
        /// Reads every classifier from the given database through the data store.
        /// </summary>
        private IList<Classifier> GetClassifierLibrary(ClassifierDatabaseManager.ClassifierDatabase database) {
            return ItsClassifierDataStore.GetAllClassifiers(database);
        }

        /// <summary>
        /// One-time import: reads a serialised signature list, stores the matching subset in the
        /// database, reloads the list from there and deletes the file.
        /// </summary>
        private IList<Classifier> DeserializeClassifierLibraryFromFile(string classifierPath, ClassifierDatabaseManager.ClassifierDatabase database) {
            IList<Classifier> classifierList = new List<Classifier>();

            // A missing file gives an empty list, which the callers treat as no classifiers.
            if (!File.Exists(classifierPath))
                return classifierList;

            try {
                using (var fileStream = File.OpenRead(classifierPath)) {
                    var formatter = new BinaryFormatter();
                    // The file must contain a List of ClassifierSignature; anything else ends in
                    // the logged InvalidCastException or SerializationException below.
                    var signatureList = (List<ClassifierSignature>)formatter.Deserialize(fileStream);

                    // Old signature manager used to overwrite added signatures so we have to ensure we
                    // don't do that here.
                    switch (database) {
                        // Only user-defined signatures go into the user database and only the
                        // others into the system database, so one file can serve both.
                        case ClassifierDatabaseManager.ClassifierDatabase.UserSignatures:
                            ItsClassifierDataStore.SaveClassifiers(
                                signatureList.FindAll(c => c.IsUserDefined).ToDomainType());
                            break;
                        case ClassifierDatabaseManager.ClassifierDatabase.RalnovanSignatures:
                            ItsClassifierDataStore.SaveRalnovanClassifiers(
                                signatureList.FindAll(c => !c.IsUserDefined).ToDomainType());
                            break;
                        default:
                            throw new ArgumentOutOfRangeException("database");
                    }

                    // Now, Load the classifiers from the database.
                    classifierList = ItsClassifierDataStore.GetAllClassifiers(database);
                }
                // The file is deleted only after a successful import and reload, so a failed
                // import leaves it for the next start.
                File.Delete(classifierPath);
            } catch (InvalidCastException cast) {
                // Each failure is logged and the method returns the list as it was, empty unless
                // the reload had already finished.
                itsLogger.Warn(cast.Message);
            } catch (SerializationException serial) {
                itsLogger.Warn(serial.Message);
            } catch (SecurityException security) {
                itsLogger.Warn(security.Message);
            } catch (FileNotFoundException fnf) {
                itsLogger.Warn(fnf.Message);
            } catch (UnauthorizedAccessException unauth) {
                itsLogger.Warn(unauth.Message);
            } catch (ArgumentNullException argnull) {
                itsLogger.Warn(argnull.Message);
            } catch (PathTooLongException path) {
                itsLogger.Warn(path.Message);
            } catch (DirectoryNotFoundException dir) {
                itsLogger.Warn(dir.Message);
            } catch (ArgumentException arg) {
                itsLogger.Warn(arg.Message);
            } catch (NotSupportedException notsup) {
                itsLogger.Warn(notsup.Message);
            } catch (IOException io) {
                itsLogger.Warn(io.Message);
            }

            // Callers then take the database contents, not the raw file contents.
            return classifierList;
        }

        /// <summary>
        /// Replaces the saved active list with the names of enabled classifiers only;
        /// display-all-only classifiers are not saved.
        /// </summary>
        private static void StoreUserSelectedClassifiers(IEnumerable<Classifier> classifiers) {
            if (Settings.Settings.ActiveSignatures == null)
                Settings.Settings.ActiveSignatures = new StringCollection();
            else
                Settings.Settings.ActiveSignatures.Clear();

            // Names are stored without keys, so two classifiers with the same name share one
            // settings entry.
            foreach (var classifier in classifiers) {
                if (!classifier.ItsEnabledFlag)
                    continue;
                Settings.Settings.ActiveSignatures.Add(classifier.ItsName);
            }
        }

        /// <summary>
        /// Only when the form asks for library submission: packs the signature and recent sweeps
        /// into an encrypted attachment and opens a mail dialog for the user.
        /// </summary>
        private void LogClassifierCreation(NewClassifierSignatureForm classifierForm, Classifier classifierSignature) {
            // anything past here shouldn't matter if it crashes, we shouldn't open an exception modal to annoy the user, perhaps just inform them it didn't work.
            if (!classifierForm.ItsSubmitToLibraryFlag)
                return;

            var sb = SignatureCollectionController.ClassifierToStringBuilder(classifierSignature);
            // A sweep dump of size 500 from the data window is appended after the comma-separated
            // signature fields.
            sb.Append(itsDataWindow.GetSweepSqlDumpOfSize(500));

            // Create a new MAPI mail message
            var newMail = new MapiMailMessage("Ralnovan Classifier Submission-Do not tamper", classifierForm.ItsNewClassifierName + ",Category: " + classifierForm.ItsNewClassifierCategoryId + ",Username,");

            // Save the Message to a file.
            var file = Settings.Settings.DefaultTempDirectory + @"\Classifier.msg";
            // The whole text is encrypted into one line and overwrites any earlier Classifier.msg
            // in the temp directory.
            using (var writer = File.CreateText(file)) {
                writer.WriteLine(Cryptology.Cryptology.EncryptString(sb.ToString()));
            }
            // The file is attached before the recipient is set and the dialog is shown.
            newMail.Files.Add(file);
            // Specifies the recipients email address
            newMail.MapiMailRecipients.Add("wme.submit@ralnovan.net");
            //Show the MAPI Email Dialog so the user can add more information.
            newMail.ShowDialog(true);
        }

        #region UI SYNCHRONIZATION

        /// <summary>
        /// Must detach exactly the six handlers EnumerateBlockViews attaches; any handler added
        /// there must also be removed here.
        /// </summary>
        private void RemoveClassifierFromBlockViews(ClassifierSignatureBlock block) {
            block.ClassifierDeletedEvent.ItsEvent -= HandleClassifierDelete;
            block.ClassifierBlockSelectedStateChangedEvent.ItsEvent -= HandleToggleClassifierSelected;
            block.EditClassifierEvent.ItsEvent -= HandleClassifierNameChanged;
            block.UpdateThresholdEvent.ItsEvent -= HandleLineThreshChanged;
            block.DragThresholdEvent.ItsEvent -= HandleClassifierConfidenceChanged;
            block.ClassifierEnableBoxStateChangedEvent.ItsEvent -= HandleToggleClassifierEnable;
        }

        //must call when shutting off the primary ui side classifier toggle
        private void RemoveClassifierManagerViewHandlers() {
            // Matches AddClassifierManagerViewHandlers; Dispose calls this so the view stops
            // reaching a disposed controller.
            itsClassifierManagerView.MasterSliderValueChangedEvent.ItsEvent -=
                HandleMasterSliderValueChanged;
        }

        /// <summary>
        /// Raises the active set and saves the enabled names to the settings, which
        /// CreateClassifier reads back.
        /// </summary>
        private void EnumerateClassifiers() {
            var activeClassifiers = new List<Classifier>();
            if (ItsClassifiers != null) {
                activeClassifiers = GetActiveClassifiers();
                StoreUserSelectedClassifiers(activeClassifiers);
            }
            // Raised even when the list is empty, so listeners always get the current state.
            ActiveClassifierCollectionChanged.Raise(this,
                new ActiveClassifierCollectionChangedEventArgs(activeClassifiers));
        }

        /// <summary>
        /// Rebuilds every block from the dictionary; old blocks are detached and removed first so
        /// handlers are never attached twice.
        /// </summary>
        private void EnumerateBlockViews() {
            if (ItsClassifiers == null)
                return;

            // Layout is suspended while blocks are cleared and added, then resumed and rebuilt
            // once at the end.
            itsClassifierManagerView.SuspendLayout();
            // Clearing detaches the old blocks' handlers before new blocks are created.
            ClearClassifierView();

            itsClassifierBlocks = new List<ClassifierSignatureBlock>();

            foreach (KeyValuePair<int, Classifier> classifier in ItsClassifiers) {

                // The block gets both the dictionary key and the raw id; event handlers look
                // classifiers up by the key.
                var classifierBlock = new ClassifierSignatureBlock(classifier.Key, (int)classifier.Value.ItsId,
                    classifier.Value.ItsName, classifier.Value.ItsConfidence) {
                        IsEnabled = classifier.Value.ItsEnabledFlag,
                    };

                ClassifierSignatureBlock newClassifierBlock = classifierBlock;

                newClassifierBlock.BindThreshold();
                // Only user-defined classifiers may be deleted or edited from their block.
                newClassifierBlock.IsDeletable = newClassifierBlock.IsEditable = classifier.Value.ItsUserDefinedFlag;
                newClassifierBlock.ClassifierImageIndex = classifier.Value.GetCategoryImageIndex();
                newClassifierBlock.ClassifierDeletedEvent.ItsEvent += HandleClassifierDelete;
                newClassifierBlock.ClassifierBlockSelectedStateChangedEvent.ItsEvent
                    += HandleToggleClassifierSelected;
                newClassifierBlock.EditClassifierEvent.ItsEvent += HandleClassifierNameChanged;
                newClassifierBlock.DragThresholdEvent.ItsEvent += HandleClassifierConfidenceChanged;
                newClassifierBlock.UpdateThresholdEvent.ItsEvent += HandleLineThreshChanged;
                newClassifierBlock.ClassifierEnableBoxStateChangedEvent.ItsEvent +=
                    HandleToggleClassifierEnable;
                // In-band uses the same any-start-frequency rule as IsFullyInBounds.
                newClassifierBlock.IsClassifierInBand = IsFullyInBounds(classifier.Value);
                newClassifierBlock.SetClassifierBitmap(GetClassifierTrace(newClassifierBlock, classifier.Value));

                newClassifierBlock.ItsSignatureHeight = classifier.Value.GetNormalizedHeightRssi();
                newClassifierBlock.ItsSignatureRssiLine = classifier.Value.ItsLine.Select(y => (int)y).ToArray();
                newClassifierBlock.IsEnabled = classifier.Value.ItsEnabledFlag;
                newClassifierBlock.ItsConfidence = classifier.Value.ItsConfidence;

                itsClassifierBlocks.Add(newClassifierBlock);
            }
            // All blocks are added in one call, in the dictionary's enumeration order.
            itsClassifierManagerView.AddBlocks(itsClassifierBlocks.ToArray());
            itsClassifierManagerView.ResumeLayout();

            // Rebuild runs after ResumeLayout so the view lays out the full set once.
            itsClassifierManagerView.Rebuild();

        }

        /// <summary>
        /// Recomputes each block's in-band flag after a session range change and redraws it with
        /// its existing trace.
        /// </summary>
        private void UpdateBlockBandStates() {
            foreach (var classifier in ItsClassifiers) {
                // Blocks are matched by name followed by key as text; e.g. name "A" with key 1005
                // matches "A1005".
                var block = itsClassifierBlocks.FirstOrDefault(b => b.ItsClassifierName + b.ItsClassifierKey == classifier.Value.ItsName + classifier.Key);
                if (block == null)
                    continue;

                // The first in-range start frequency sets true and stops; each one out of range
                // before it sets false.
                foreach (var startFrequency in classifier.Value.ItsStartFrequencies) {
                    if (startFrequency >= ItsMinFrequencyMhz && startFrequency <= ItsMaxFrequencyMhz) {
                        block.IsClassifierInBand = true;
                        break;
                    }
                    // With no start frequencies the loop does not run and the block keeps its
                    // earlier flag.
                    block.IsClassifierInBand = false;
                }
                // The stored trace is reused, so only the band appearance changes, not the line.
                block.SetClassifierBitmap(block.ItsClassifierTrace);
            }
        }

        /// <summary>
        /// Turns the classifier line into points centred horizontally in the block's image.
        /// </summary>
        private static PointF[] GetClassifierTrace(ClassifierSignatureBlock signatureBlock, Classifier classifier) {
            // copy it to this image.
            var line = new PointF[classifier.ItsLine.Length];

            // Each line point is 4 × scale pixels apart; a scale of 0.5 MHz gives 2 pixels.
            var sigDimX = 4f * classifier.ItsScaleMhz;
            var sigDimYRssi = classifier.GetWidthMhz();
            // Centring offset: image width 100 and width 20 MHz give (100 − 80) / 2 = 10.
            var sigOffset = (signatureBlock.ItsSignatureImageSize.Width - sigDimYRssi * 4) / 2;

            for (var i = 0; i < classifier.ItsLine.Length; i++) {
                var xPlot = sigOffset + i * sigDimX + 1;
                // Y is the line value scaled by 0.8; with the offset above and step 2, point i = 3
                // lands at x = 10 + 6 + 1 = 17.
                var yPlot = classifier.ItsLine[i] * 0.8f;
                line[i] = new PointF(xPlot, yPlot);
            }
            return line;
        }

        #endregion UI SYNCHRONIZATION

        #endregion Private Methods

        #region IDisposable

        /// <summary>
        /// Detaches the slider handler and clears all blocks, detaching their handlers, so neither
        /// view raises into this controller afterwards.
        /// </summary>
        public void Dispose() {
            RemoveClassifierManagerViewHandlers();
            ClearClassifierView();
        }

        #endregion IDisposable
    }
}
