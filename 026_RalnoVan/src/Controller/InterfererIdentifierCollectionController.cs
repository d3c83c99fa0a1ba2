namespace RalnoVan.Controller
{
    using RalnoVan.Diagnostics;
    using RalnoVan.Event;
    using RalnoVan.Infrastructure.Events;
    using RalnoVan.InterfererIdentifier;
    using RalnoVan.InterfererIdentifier.Model;
    using RalnoVan.Interface;
    using RalnoVan.Model;
    using RalnoVan.Model.Interface;
    using RalnoVan.SweepDeviceBase.Models;
    using RalnoVan.View;
    using RalnoVan.WiSpy.Models;
    using Ninject;
    using System;
    using System.Collections.Generic;
    using System.Device.Location;
    using System.Drawing;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;
    using Device = RalnoVan.InterfererIdentifier.Device;

    /// <summary>
    /// A controller object that handles the creation and storage of custom interferer identifiers.
    /// </summary>
    public class InterfererIdentifierCollectionController : IDisposable
    {
        #region Private Fields

        /// <summary>
        /// Reference to the event aggregator that currently represents the central message bus.
        /// </summary>
        private readonly IEventAggregator ItsEventAggregator;

        /// <summary>
        /// The interferer identifier dictionary
        /// </summary>
        private Dictionary<int, IInterfererIdentifier> _ItsInterfererIdentifierDict;

        /// <summary>
        /// Critical Bool for keeping track of if a location event happened since last save.
        /// </summary>
        private bool ItsLocationEventHappenedFlag;

        /// <summary>
        /// Holds reference to the last selected interferer identifier block.
        /// </summary>
        private InterfererIdentifierBlock ItsPreviousSelectedInterfererIdentifierBlock;

        /// <summary>
        /// The geo coordinate watcher that lets us find where we are in the world..
        /// </summary>
        private GeoCoordinateWatcher ItsGeoCoordinateWatcher;

        /// <summary>
        /// Saved value of the latitude.
        /// </summary>
        private double ItsLatitude;

        /// <summary>
        /// Saved value of the longitude.
        /// </summary>
        private double ItsLongitude;

        /// <summary>
        /// This is the data model.
        /// </summary>
        private IDataModel _ItsDataModel;

        /// <summary>
        /// The list of interferer identifier blocks.
        /// </summary>
        private List<InterfererIdentifierBlock> _ItsInterfererIdentifierBlocks;

        /// <summary>
        /// The WiSpy interferer identifier data model.
        /// </summary>
        private IInterfererIdentifierDataModel _ItsInterfererIdentifierDataModel;

        /// <summary>
        /// The interferer identifier manager view.
        /// </summary>
        private InterfererIdentifierManagerView _ItsManagerView;

        /// <summary>
        /// The outline controller
        /// </summary>
        private IOutlineController _ItsOutlineController;

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InterfererIdentifierCollectionController"/> class.
        /// </summary>
        /// <param name="eventAggregator">The event aggregator.</param>
        /// <param name="outlineController">The outline controller.</param>
        /// <param name="managerView">The manager view.</param>
        /// <param name="interfererIdentifierDataModel">The interferer identifier data model.</param>
        /// <param name="dataModel">The data model.</param>
        public InterfererIdentifierCollectionController(IEventAggregator eventAggregator, IOutlineController outlineController, InterfererIdentifierManagerView managerView, IInterfererIdentifierDataModel interfererIdentifierDataModel, [Named("Sweep")] IDataModel dataModel)
        {
            this.ItsEventAggregator = eventAggregator;
            this.ItsManagerView = managerView;
            this.ItsOutlineController = outlineController;
            this.ItsInterfererIdentifierDataModel = interfererIdentifierDataModel;
            this.ItsDataModel = dataModel;
            this.ItsPreviousSelectedInterfererIdentifierBlock = null;
            this.Initialize();
        }

        #endregion Public Constructors

        #region Private Properties

        /// <summary>
        /// Gets or sets the data model.
        /// </summary>
        /// <value>The data model.</value>
        private IDataModel ItsDataModel
        {
            get
            {
                return this._ItsDataModel;
            }

            set
            {
                this._ItsDataModel = value;
            }
        }

        /// <summary>
        /// Gets the frequency resolution MHZ.
        /// </summary>
        /// <value>The frequency resolution MHZ.</value>
        private float ItsFrequencyResolutionMhz
        {
            get
            {
                var sessionInfo = this.ItsDataModel.ItsActiveSession as SweepDeviceSessionInfo;
                if (sessionInfo == null)
                {
                    System.Diagnostics.Trace.TraceWarning("WiSpyInterferenceManagementController_get_ItsFrequencyResolutionMhz: sessionInfo is not SweepDeviceSessionInfo.");
                    // Fallback values when no sweep session is active: resolution 0. The minimum
                    // is float.MaxValue and the maximum is float.MinValue, so no frequency falls
                    // within the band.
                    return 0.0F;
                }

                return sessionInfo.ItsFrequencyResolutionMhz;
            }
        }

        /// <summary>
        /// Gets the interferer identifier blocks.
        /// </summary>
        /// <value>The interferer identifier blocks.</value>
        public List<InterfererIdentifierBlock> ItsInterfererIdentifierBlocks
        {
            get
            {
                return this._ItsInterfererIdentifierBlocks;
            }

            set
            {
                this._ItsInterfererIdentifierBlocks = value;
            }
        }

        /// <summary>
        /// Gets or sets the interferer identifier data model.
        /// </summary>
        /// <value>The interferer identifier data model.</value>
        protected IInterfererIdentifierDataModel ItsInterfererIdentifierDataModel
        {
            get
            {
                return this._ItsInterfererIdentifierDataModel;
            }

            set
            {
                this._ItsInterfererIdentifierDataModel = value;
            }
        }

        /// <summary>
        /// Gets or sets the interferer identifier dictionary.
        /// </summary>
        /// <value>The interferer identifier dictionary.</value>
        protected Dictionary<int, IInterfererIdentifier> ItsInterfererIdentifierDict
        {
            get
            {
                return this._ItsInterfererIdentifierDict ?? (this._ItsInterfererIdentifierDict = new Dictionary<int, IInterfererIdentifier>());
            }

            set
            {
                this._ItsInterfererIdentifierDict = value;
            }
        }

        /// <summary>
        /// Gets or sets the manager view.
        /// </summary>
        /// <value>The manager view.</value>
        public InterfererIdentifierManagerView ItsManagerView
        {
            get
            {
                return this._ItsManagerView;
            }

            set
            {
                this._ItsManagerView = value;
            }
        }

        /// <summary>
        /// Gets the max frequency MHZ.
        /// </summary>
        /// <value>The max frequency MHZ.</value>
        private float ItsMaxFrequencyMhz
        {
            get
            {
                var sessionInfo = this.ItsDataModel.ItsActiveSession as SweepDeviceSessionInfo;
                if (sessionInfo == null)
                {
                    System.Diagnostics.Trace.TraceWarning("WiSpyInterferenceManagementController_get_ItsMaxFrequencyMhz: sessionInfo is not SweepDeviceSessionInfo.");
                    // float.MinValue as the maximum means no frequency can be at or below it, so
                    // nothing counts as in band.
                    return float.MinValue;
                }

                return sessionInfo.ItsMaxFrequencyMhz;
            }
        }

        /// <summary>
        /// Gets the min frequency MHZ.
        /// </summary>
        /// <value>The min frequency MHZ.</value>
        private float ItsMinFrequencyMhz
        {
            get
            {
                var sessionInfo = this.ItsDataModel.ItsActiveSession as SweepDeviceSessionInfo;
                if (sessionInfo == null)
                {
                    System.Diagnostics.Trace.TraceWarning("WiSpyInterferenceManagementController_get_ItsMinFrequencyMhz: sessionInfo is not SweepDeviceSessionInfo.");
                    // float.MaxValue as the minimum means no frequency can be at or above it, so
                    // nothing counts as in band.
                    return float.MaxValue;
                }

                return sessionInfo.ItsMinFrequencyMhz;
            }
        }

        /// <summary>
        /// Gets or sets the associated outline controller.
        /// </summary>
        /// <value>The outline controller.</value>
        private IOutlineController ItsOutlineController
        {
            get
            {
                return this._ItsOutlineController;
            }

            set
            {
                this._ItsOutlineController = value;
            }
        }

        #endregion Private Properties

        #region Public Methods

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            if (this.ItsGeoCoordinateWatcher != null)
            {
                this.ItsGeoCoordinateWatcher.Dispose();
            }

            // The dispose step also unhooks the handlers from every block in the view.
            this.ClearInterfererIdentifierDict();
        }

        /// <summary>
        /// Handles the create new interferer identifier request.
        /// </summary>
        /// <param name="e">The <see cref="RalnoVan.Event.FrequencyRangeEventArgs"/> instance containing the event data.</param>
        public void HandleCreateNewInterfererIdentifierRequest(FrequencyRangeEventArgs e)
        {
            using (var identifierForm = new RalnoVan.InterfererIdentifier.NewInterfererIdentifierForm(this.GetInterfererIdentifierNames(), this.GetInterfererCategoryNames()))
            {
                // Add a new interferer identifier.
                if (this.ItsGeoCoordinateWatcher != null)
                {
                    this.ItsGeoCoordinateWatcher.Start();
                }

                this.HandleCreateNewInterfererIdentifierRequest(identifierForm, e);
            }
        }

        /// <summary>
        /// Handles the create new interferer identifier request.
        /// </summary>
        /// <param name="identifierForm">The identifier form.</param>
        /// <param name="e">The <see cref="RalnoVan.Event.FrequencyRangeEventArgs"/> instance containing the event data.</param>
        public void HandleCreateNewInterfererIdentifierRequest(INewInterfererIdentifierForm identifierForm, FrequencyRangeEventArgs e)
        {
            if (identifierForm.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            var sessionInfo = this.ItsDataModel.ItsActiveSession as SweepDeviceSessionInfo;
            if (sessionInfo == null)
            {
                System.Diagnostics.Trace.TraceWarning("WiSpyInterferenceManagementController_HandleCreateNewInterfererIdentifierRequest: sessionInfo is not SweepDeviceSessionInfo.");
                return;
            }

            // The range is turned into sweep step indices here. The request is ignored when the
            // active session is not a SweepDeviceSessionInfo.
            var startIndex = sessionInfo.MhzToStepIndex(e.ItsLowerFrequencyMhz);
            var endIndex = sessionInfo.MhzToStepIndex(e.ItsUpperFrequencyMhz);

            var newInterfererIdentifier = this.CreateNewInterfererIdentifier(
               identifierForm.ItsNewInterfererIdentifierName,
               InterfererIdentifierDataModel.ItsInterfererCategories.ToList().Find(category => category.ItsId != null && (int)category.ItsId == identifierForm.ItsNewInterfererCategoryId),
               startIndex,
               endIndex);

            // This marks that a location was taken since the last save.
            this.ItsLocationEventHappenedFlag = true;

            IInterfererIdentifier foundIdentifierMatchByName = null;

            var identifierKey = 0;
            foreach (var identifier in this.ItsInterfererIdentifierDict)
            {
                if (identifier.Value.ItsName.Equals(identifierForm.ItsNewInterfererIdentifierName))
                {
                    identifierKey = identifier.Key;
                    foundIdentifierMatchByName = identifier.Value;
                    break;
                }
            }

            // A name that is new but already present in the dictionary is dropped silently, so a
            // duplicate is never created.
            if (identifierForm.IsNameNew)
            {
                if (foundIdentifierMatchByName != null)
                {
                    return;
                }
                else
                {
                    this.AddNewInterfererIdentifier(newInterfererIdentifier);
                }
            }
            else if (identifierForm.ItsAddToExistingInterfererIdentifierFlag)
            {
                // Adding to an existing identifier needs a name match; without one the request is
                // ignored.
                if (foundIdentifierMatchByName == null)
                {
                    return;
                }

                // Similarity is checked before either branch, so both branches compare against the
                // samples as they were before this request.
                var isTooSimilar = this.CheckForSimilarSamples(foundIdentifierMatchByName, newInterfererIdentifier);

                if (identifierForm.ItsUseExistingOutlineFlag)
                {
                    if (isTooSimilar)
                    {
                        return;
                    }

                    // When the existing outline is kept, only the new sample is added, and only if
                    // it is not too similar.
                    foundIdentifierMatchByName.AddSample(newInterfererIdentifier.ItsSamples.First());
                }
                else
                {
                    // When the outline is replaced, the shape, scale, utilization range and
                    // location are all copied from the new identifier. The sample is still added
                    // only if it is not too similar.
                    foundIdentifierMatchByName.ItsLine = newInterfererIdentifier.ItsLine;
                    foundIdentifierMatchByName.ItsScaleMhz = newInterfererIdentifier.ItsScaleMhz;
                    foundIdentifierMatchByName.ItsMinUtilization = newInterfererIdentifier.ItsMinUtilization;
                    foundIdentifierMatchByName.ItsMaxUtilization = newInterfererIdentifier.ItsMaxUtilization;
                    foundIdentifierMatchByName.ItsLatitude = newInterfererIdentifier.ItsLatitude;
                    foundIdentifierMatchByName.ItsLongitude = newInterfererIdentifier.ItsLongitude;

                    this.UpdateBlock(identifierKey, foundIdentifierMatchByName);

                    if (!isTooSimilar)
                    {
                        foundIdentifierMatchByName.AddSample(newInterfererIdentifier.ItsSamples.First());
                    }
                }
                // The blocks are rebuilt first. The dictionary entry is then replaced with what
                // the data model returns, so later lookups by this key see the stored copy.
                this.RebuildInterfererIdentifiers();
                this.ItsInterfererIdentifierDict[identifierKey] = this.ItsInterfererIdentifierDataModel.UpdateInterfererIdentifier(foundIdentifierMatchByName);
            }
            else
            {
                // In the overwrite case an existing entry with the same name is deleted first;
                // DeleteIdentifier does nothing for non-user identifiers. The new identifier is
                // then saved as a fresh entry.
                if (foundIdentifierMatchByName != null)
                {
                    this.DeleteIdentifier(identifierKey);
                }

                this.AddNewInterfererIdentifier(newInterfererIdentifier);
            }
        }

        /// <summary>
        /// Updates the block.
        /// </summary>
        /// <param name="identifierKey">The identifier key.</param>
        /// <param name="identifier">The identifier.</param>
        protected virtual void UpdateBlock(int identifierKey, IInterfererIdentifier identifier)
        {
            var identifierBlock = this.ItsInterfererIdentifierBlocks.Find(block => block.ItsInterfererIdentifierKey == identifierKey);

            if (identifierBlock != null)
            {
                identifierBlock.ItsInterfererIdentifierRssiLine = identifier.ItsLine.Select(a => (int)a).ToArray();

                // Redraw it.
                identifierBlock.SetInterfererIdentifierBitmap(ConstructInterfererIdentifierPath(identifierBlock, identifier));
                this.ItsManagerView.UpdateBlock(identifierBlock);
            }
        }

        /// <summary>
        /// Rebuilds the interferer identifiers.
        /// </summary>
        public void RebuildInterfererIdentifiers()
        {
            if (this.ItsManagerView == null)
            {
                return;
            }

            this.ConstructAllInterfererIdentifierBlocks();
        }

        /// <summary>
        /// Reconfigures this instance; updates the in band flags of the blocks.
        /// </summary>
        public void Reconfigure()
        {
            this.UpdateInNextBounds();
        }

        /// <summary>
        /// Updates the interferer identifier.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        /// <returns>returns the updated Identifier</returns>
        public IInterfererIdentifier UpdateInterfererIdentifier(IInterfererIdentifier identifier)
        {
            var updatedIdentifier = this.ItsInterfererIdentifierDataModel.UpdateInterfererIdentifier(identifier);
            foreach (KeyValuePair<int, IInterfererIdentifier> pair in this.ItsInterfererIdentifierDict)
            {
                if (updatedIdentifier.ItsId != null && pair.Value.ItsId == updatedIdentifier.ItsId.Value)
                {
                    this.ItsInterfererIdentifierDict[pair.Key] = updatedIdentifier;
                    break;
                }
            }

            return updatedIdentifier;
        }

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Adds the new interferer identifier.
        /// </summary>
        /// <param name="newIdentifier">The new identifier.</param>
        protected virtual void AddNewInterfererIdentifier(InterfererIdentifier newIdentifier)
        {
            this.ItsInterfererIdentifierDataModel.SaveInterfererIdentifier((IInterfererIdentifier)newIdentifier);

            // The identifier is read back by name after saving, so the dictionary holds the stored
            // copy with its assigned id. If no id was assigned, it is not added to the dictionary,
            // but the blocks are still rebuilt.
            var interfererIdentifier = this.ItsInterfererIdentifierDataModel.GetInterfererIdentifierByName(newIdentifier.ItsName, InterfererIdentifierDataModel.InterfererIdentifierCreatorEnum.User);
            interfererIdentifier.ItsUserDefinedFlag = true;

            if (interfererIdentifier.ItsId != null)
            {
                // User-defined identifiers are keyed by their stored id plus 1000, and application
                // identifiers by the bare id, so both kinds can share one dictionary. For example,
                // user id 7 goes in under key 1007, while application id 7 stays at key 7. Blocks,
                // deletion and edits all look identifiers up by this key, never by the stored id.
                this.InsertElement((int)interfererIdentifier.ItsId + 1000, interfererIdentifier, this.ItsInterfererIdentifierDict);
            }

            this.RebuildInterfererIdentifiers();
        }

        /// <summary>
        /// Inserts the element.
        /// </summary>
        /// <typeparam name="T0">The type of the t0.</typeparam>
        /// <typeparam name="T1">The type of the t1.</typeparam>
        /// <param name="key">The key.</param>
        /// <param name="identifier">The identifier.</param>
        /// <param name="dictionary">The dictionary.</param>
        private void InsertElement<T0, T1>(T0 key, T1 identifier, Dictionary<T0, T1> dictionary)
        {
            T1 value;

            // This inserts or overwrites, so calling it again with the same key replaces the entry
            // and does not throw.
            if (dictionary.TryGetValue(key, out value))
            {
                dictionary[key] = identifier;
                return;
            }

            dictionary.Add(key, identifier);
        }

        #endregion Protected Methods

        /// <summary>
        /// Gets the interferer identifier sample.
        /// </summary>
        /// <param name="min">The minimum.</param>
        /// <param name="max">The maximum.</param>
        /// <returns>returns the interferer identifier sample.</returns>
        private InterfererIdentifierSample GetInterfererIdentifierSample(float min, float max)
        {
            var sessionInfo = this.ItsDataModel.ItsActiveSession as SweepDeviceSessionInfo;

            if (sessionInfo == null)
            {
                System.Diagnostics.Trace.TraceWarning("WiSpyInterferenceManagementController_GetInterfererIdentifierSample: sessionInfo is not SweepDeviceSessionInfo.");
                return null;
            }

            // Step indices become frequencies using resolution and sweep start. For example, index
            // 10 at 0.5 MHz from 2400 gives 2405 MHz.
            var startFrequency = min * sessionInfo.ItsFrequencyResolutionMhz + sessionInfo.ItsMinFrequencyMhz;
            var stopFrequency = max * sessionInfo.ItsFrequencyResolutionMhz + sessionInfo.ItsMinFrequencyMhz;

            //// Create the device with amplitude offset and resolution.
            var device = new Device((long)sessionInfo.ItsHardwareVersion)
            {
                ItsName = Enum.GetName(typeof(RalnoVan.WiSpy.Enums.HardwareVersion), this.ItsDataModel.ItsActiveSession.ItsHardwareVersion),
                ItsAmplitudeOffset = sessionInfo.ItsAmplitudeOffsetDbm,
                ItsAmplitudeResolution = sessionInfo.ItsAmplitudeResolutionDbm
            };

            var sample = new InterfererIdentifierSample()
            {
                ItsSampleStartMhz = startFrequency,
                ItsSampleStopMhz = stopFrequency,
                ItsSweepStartMhz = sessionInfo.ItsMinFrequencyMhz,
                ItsSweepStopMhz = sessionInfo.ItsMaxFrequencyMhz,
                ItsFrequencyResolutionMhz = sessionInfo.ItsFrequencyResolutionMhz,
                ItsDevice = device
            };

            // Get all of the Data Elements that could possibly have this frequency in it.
            sample.AddSweeps(this.ItsDataModel.GetDataElementsBeforeTimeForActiveSession(this.GetDataWindowHeadTime(),150));
            return sample;
        }

        /// <summary>
        /// Gets the data window head time.
        /// </summary>
        /// <returns>returns the data window head time.</returns>
        protected virtual DateTime GetDataWindowHeadTime()
        {
            return DataWindowProvider.ItsDataWindow.ItsHeadTime;
        }

        /// <summary>
        /// Constructs all interferer identifier blocks.
        /// </summary>
        private void ConstructAllInterfererIdentifierBlocks()
        {
            if (this.ItsInterfererIdentifierDict == null)
            {
                return;
            }

            var managerView = this.ItsManagerView;

            // Layout stays suspended until every block is added, so the view lays out once, not
            // once per block.
            managerView.SuspendLayout();

            // This clears the view's blocks and unhooks their handlers before new blocks are made.
            // Otherwise each rebuild would leave old blocks still subscribed, and one event would
            // be handled twice. The identifier dictionary itself is left as it is.
            this.ClearInterfererIdentifierDict();

            // Instantiate the list.
            this.ItsInterfererIdentifierBlocks = new List<InterfererIdentifierBlock>();

            // Build the blocks.
            foreach (var identifier in this.ItsInterfererIdentifierDict)
            {
                // An identifier without an id cannot have a block, because the block constructor
                // needs the id as an int.
                if (identifier.Value.ItsId == null)
                {
                    continue;
                }

                InterfererIdentifierBlock currentBlock = new InterfererIdentifierBlock(identifier.Key, (int)identifier.Value.ItsId, identifier.Value.ItsName)
                {
                    IsDeletable = identifier.Value.ItsUserDefinedFlag,
                    IsEditable = identifier.Value.ItsUserDefinedFlag,
                    InterfererIdentifierCategoryIndex = identifier.Value.GetCategoryIndex()
                };

                currentBlock.InterfererIdentifierDeletedEvent.ItsEvent += this.InterfererIdentifierBlockDeletedEvent;
                currentBlock.InterfererIdentifierBlockSelectedStateChangedEvent.ItsEvent += this.BlockSelectedStateChangedEvent;
                currentBlock.EditInterfererIdentifierEvent.ItsEvent += this.EditInterfererIdentifierEventHandle;
                currentBlock.InterfererIdentifierExportEvent.ItsEvent += this.InterfererIdentifierExport;

                currentBlock.ItsInterfererIdentifierInBandFlag = this.InterfererIdentifierHasAnySamplesInBand(identifier.Value);
                currentBlock.SetInterfererIdentifierBitmap(ConstructInterfererIdentifierPath(currentBlock, identifier.Value));
                currentBlock.ItsInterfererIdentifierHeight = identifier.Value.GetNormalizedHeightRssi();
                currentBlock.ItsInterfererIdentifierRssiLine = identifier.Value.ItsLine.Select(a => (int)a).ToArray();
                this.ItsInterfererIdentifierBlocks.Add(currentBlock);
            }

            managerView.AddBlocks(this.ItsInterfererIdentifierBlocks.ToArray());

            managerView.ResumeLayout();
            managerView.Rebuild();
        }

        /// <summary>
        /// Constructs the interferer identifier path.
        /// </summary>
        /// <param name="interfererIdentifierBlock">The interferer identifier block.</param>
        /// <param name="identifier">The identifier.</param>
        /// <returns>returns an array of points.</returns>
        private static PointF[] ConstructInterfererIdentifierPath(InterfererIdentifierBlock interfererIdentifierBlock, IInterfererIdentifier identifier)
        {
            // The line starts at 4 pixels per MHz of scale. If the whole line would be wider than
            // the image, the scale is shrunk to fit. The do/while(false) loop only allows the
            // early break. For example, with 50 points, scale 0.5 and a width of 80, 50*4*0.5 =
            // 100 is more than 80, so the scale becomes 80/(50*0.5) = 3.2.
            float distanceScale = 4;
            do
            {
                var distancePerSample = identifier.ItsLine.Length * distanceScale * identifier.ItsScaleMhz;

                if (distancePerSample <= interfererIdentifierBlock.ItsInterfererIdentifierImageSize.Width)
                {
                    break;
                }

                distanceScale = interfererIdentifierBlock.ItsInterfererIdentifierImageSize.Width / (identifier.ItsLine.Length * identifier.ItsScaleMhz);
            }
            while (false);

            float distancePerPixel = distanceScale * identifier.ItsScaleMhz;

            var actualIdentifierWidthMhz = identifier.GetWidthMhz();

            // Make sure the distance is pushed to the center.
            var baseDistance = (interfererIdentifierBlock.ItsInterfererIdentifierImageSize.Width - (actualIdentifierWidthMhz * distanceScale)) / 2;

            PointF[] path = new PointF[identifier.ItsLine.Length];
            for (int i = 0; i < identifier.ItsLine.Length; i++)
            {
                // Each point sits one pixel to the right of the centered base.
                var x = baseDistance + (i * distancePerPixel) + 1;
                // The RSSI value is scaled to 80% for the y axis.
                var y = identifier.ItsLine[i] * 0.8f;

                path[i] = new PointF(x, y);
            }

            return path;
        }

        /// <summary>
        /// Creates the new interferer identifier.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="category">The category.</param>
        /// <param name="identifierMinimum">The identifier minimum.</param>
        /// <param name="identifierMaximum">The identifier maximum.</param>
        /// <returns>returns the new interferer identifier.</returns>
        private InterfererIdentifier CreateNewInterfererIdentifier(string name, IInterfererCategory category, int identifierMinimum, int identifierMaximum)
        {
            // The outlines must be recalculated before the inflection line is read, so the new
            // identifier uses the current sweep data.
            this.ItsOutlineController.CalculateOutlines();

            var newIdentifier = new InterfererIdentifier()
                                {
                                    ItsName = name,
                                    ItsCategory = category,
                                    ItsUserDefinedFlag = true,
                                    ItsScaleMhz = this.ItsFrequencyResolutionMhz
                                };
            // The minimum frequency passed here is float.MaxValue when the session is not a sweep
            // session, because of the property fallback.
            newIdentifier.Initialize(this.ItsOutlineController.ItsOutlineInflectionLine, identifierMinimum, identifierMaximum, this.ItsMinFrequencyMhz);
            newIdentifier.ItsLatitude = this.ItsLatitude;
            newIdentifier.ItsLongitude = this.ItsLongitude;
            var newSample = this.GetInterfererIdentifierSample(identifierMinimum, identifierMaximum);
            newIdentifier.AddSample(newSample);

            return newIdentifier;
        }

        private bool CheckForSimilarSamples(IInterfererIdentifier foundIdentifierMatchByName, IInterfererIdentifier newInterfererIdentifier)
        {
            var isTooSimilar = false;
            var newInterfererIdentifierSample = newInterfererIdentifier.ItsSamples.FirstOrDefault();
            foreach (var sample in foundIdentifierMatchByName.ItsSamples)
            {
                if (newInterfererIdentifierSample != null)
                {
                    // The differences between start and stop frequencies are cast to sbyte before
                    // taking the absolute value, so only the low 8 bits of the integer part are
                    // kept. Differences outside -128..127 wrap. For example, 200 becomes -56, and
                    // its absolute value is 56.
                    var minDifference = Math.Abs((sbyte)(sample.ItsSampleStartMhz - newInterfererIdentifierSample.ItsSampleStartMhz));
                    var maxDifference = Math.Abs((sbyte)(sample.ItsSampleStopMhz - newInterfererIdentifierSample.ItsSampleStopMhz));
                    // This is integer division, so an odd total rounds down. For example, (3+4)/2
                    // = 3.
                    var averageDifference = (minDifference + maxDifference) / 2;
                    // A sample is too similar when the average edge difference is at most 10% of
                    // the identifier's width. Only the comparison with the last existing sample
                    // decides the result, because each pass overwrites it. With no samples, or no
                    // new sample, the result is false.
                    isTooSimilar = foundIdentifierMatchByName.GetWidthMhz() * 0.1 >= averageDifference;
                }
            }

            return isTooSimilar;
        }

        /// <summary>
        /// Clears the interferer identifier dictionary.
        /// </summary>
        private void ClearInterfererIdentifierDict()
        {
            var controllers = this.ItsManagerView.ClearInterfererIdentifiers();
            foreach (var control in controllers)
            {
                this.DeleteEventHandlers(control);
            }
        }

        /// <summary>
        /// Gets the interferer category names.
        /// </summary>
        /// <returns>returns a list of interferer category names.</returns>
        protected virtual IList<KeyValuePair<int, string>> GetInterfererCategoryNames()
        {
            return InterfererIdentifierDataModel.ItsInterfererCategories.ToList().FindAll(category => category.ItsUserVisibleFlag).Select(category => category.ItsId != null ? new KeyValuePair<int, string>((int)category.ItsId, category.ItsName) : default(KeyValuePair<int, string>)).ToList();
        }

        /// <summary>
        /// Gets the interferer identifier names.
        /// </summary>
        /// <returns>returns a list of interferer identifier names.</returns>
        private IEnumerable<string> GetInterfererIdentifierNames()
        {
            return this.ItsInterfererIdentifierDict.Values.Cast<InterfererIdentifier>().Where(interfererIdentifier => interfererIdentifier.ItsUserDefinedFlag).Select(interfererIdentifier => interfererIdentifier.ItsName).ToList();
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            this.InitializeGeoCoordinateWatcher();
            // Identifiers must be loaded before the first rebuild, because blocks are built from
            // the dictionary.
            this.LoadInterfererIdentifiers();
            // The flag is reset after loading, so stored identifiers do not count as a location
            // event.
            this.ItsLocationEventHappenedFlag = false;
            this.RebuildInterfererIdentifiers();
            this.SubscribeToEvents();
        }

        /// <summary>
        /// Retrieves the saved interferer identifiers and removes the duplicates.
        /// </summary>
        private void LoadInterfererIdentifiers()
        {
            this.RetrieveAllSavedInterfererIdentifiers();
            this.RemoveDuplicateInterfererIdentifiers();
        }

        /// <summary>
        /// Creates the geo coordinate watcher and listens for position changes.
        /// </summary>
        private void InitializeGeoCoordinateWatcher()
        {
            this.ItsGeoCoordinateWatcher = new GeoCoordinateWatcher();
            this.ItsGeoCoordinateWatcher.PositionChanged += this.GeoCoordinateWatcherPositionChanged;
        }

        /// <summary>
        /// Saves the new position and stops the watcher.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The position changed event data.</param>
        private void GeoCoordinateWatcherPositionChanged(object sender, GeoPositionChangedEventArgs<GeoCoordinate> e)
        {
            // Only the first position after Start is kept, because the watcher is stopped straight
            // away.
            this.ItsLatitude = e.Position.Location.Latitude;
            this.ItsLongitude = e.Position.Location.Longitude;

            if (this.ItsGeoCoordinateWatcher != null)
            {
                this.ItsGeoCoordinateWatcher.Stop();
            }
        }

        /// <summary>
        /// Retrieves all the saved interferer identifiers and stores them in the dictionary.
        /// </summary>
        private void RetrieveAllSavedInterfererIdentifiers()
        {
            this.ItsInterfererIdentifierDict = new Dictionary<int, IInterfererIdentifier>();
            try
            {
                var userDefIdentifiers = this.GetInterfererIdentifiers(InterfererIdentifierDataModel.InterfererIdentifierCreatorEnum.User);
                var appInterfererIdentifiers = this.GetInterfererIdentifiers(InterfererIdentifierDataModel.InterfererIdentifierCreatorEnum.Application);

                foreach (var identifier in userDefIdentifiers)
                {
                    // Identifiers without an id are skipped, because the id is needed as the key.
                    if (identifier.ItsId == null)
                    {
                        continue;
                    }

                    var identifierId = (int)identifier.ItsId;
                    if (this.ItsInterfererIdentifierDict.ContainsKey(identifierId + 1000))
                    {
                        continue;
                    }

                    // At this point we want to make sure we flag it as user defined, because some of our test data XML from 
                    // 1.0.1 didn't have this flag(user added flag), it caused us problems In the diagnostics file.
                    identifier.ItsUserDefinedFlag = true;
                    var updatedIdentifier = identifier;
                    // This is the same plus-1000 offset used for new user identifiers, which keeps
                    // user keys clear of application keys. Note that the ContainsKey check above
                    // tests the offset key.
                    this.ItsInterfererIdentifierDict.Add(identifierId + 1000, updatedIdentifier);
                }

                foreach (var identifier in appInterfererIdentifiers)
                {
                    if (identifier.ItsId == null)
                    {
                        continue;
                    }

                    var identifierId = (int)identifier.ItsId;
                    if (this.ItsInterfererIdentifierDict.ContainsKey(identifierId))
                    {
                        continue;
                    }

                    // At this point we want to make sure we flag it as not user defined, because some of our test data XML from 
                    // 1.0.1 didn't have this flag(user added flag), it caused us problems In the diagnostics file.  Would cause duplicates.
                    identifier.ItsUserDefinedFlag = false;
                    var updatedIdentifier = identifier;
                    this.ItsInterfererIdentifierDict.Add(identifierId, updatedIdentifier);
                }
            }
            catch (NullReferenceException nullException)
            {
                System.Diagnostics.Trace.TraceWarning(nullException.Message);
            }
            catch (ArgumentNullException argException)
            {
                System.Diagnostics.Trace.TraceWarning(argException.Message);
            }
        }

        /// <summary>
        /// Remove Duplicate Interferer Identifiers.
        /// </summary>
        private void RemoveDuplicateInterfererIdentifiers()
        {
            if (this.ItsInterfererIdentifierDict == null)
            {
                return;
            }

            var originalIdentifierList = this.ItsInterfererIdentifierDict.Values.ToList();
            // The dictionary is rebuilt from a snapshot of the values, because adding to a
            // dictionary while enumerating it would throw.
            this.ItsInterfererIdentifierDict = new Dictionary<int, IInterfererIdentifier>();

            foreach (InterfererIdentifier identifier in originalIdentifierList)
            {
                // Check if the identifier id already exists, and if so don't add it.
                var duplicateFlag = false;
                int insertKey;
                if (identifier.ItsId != null)
                {
                    insertKey = (int)identifier.ItsId;
                    foreach (KeyValuePair<int, IInterfererIdentifier> pair in this.ItsInterfererIdentifierDict)
                    {
                        try
                        {
                            // Two entries count as duplicates only when the key, name, category
                            // reference, number of start frequencies, line length and normalized
                            // height all match. A NullReferenceException from any member is
                            // logged, and the pair is treated as not a duplicate.
                            if ((pair.Key == (int)identifier.ItsId) && (pair.Value.ItsName == identifier.ItsName) 
                                && ((object)pair.Value.ItsCategory == (object)identifier.ItsCategory) 
                                && (pair.Value.ItsStartFrequencies.Length == identifier.ItsStartFrequencies.Length) 
                                && (pair.Value.ItsLine.Length == identifier.ItsLine.Length) 
                                && (pair.Value.GetNormalizedHeightRssi() == identifier.GetNormalizedHeightRssi()))
                            {
                                duplicateFlag = true;
                                break;
                            }
                        }
                        catch (NullReferenceException nullException)
                        {
                            System.Diagnostics.Trace.TraceWarning(nullException.Message);
                        }
                    }

                    if (!duplicateFlag)
                    {
                        // This restores the key scheme after duplicates are removed: a
                        // user-defined identifier goes back under id plus 1000, and an application
                        // identifier under its id. The comparison in the loop above matches on
                        // pair.Key against the bare id, so it only finds application entries
                        // already added.
                        this.ItsInterfererIdentifierDict.Add(identifier.ItsUserDefinedFlag ? insertKey + 1000 : insertKey, identifier);
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the identifier.
        /// </summary>
        /// <param name="identifierKey">The identifier key.</param>
        private void DeleteIdentifier(int identifierKey)
        {
            IInterfererIdentifier identifier;
            if (!this.ItsInterfererIdentifierDict.TryGetValue(identifierKey, out identifier))
            {
                return;
            }

            // Application identifiers are never deleted, from the dictionary or from storage.
            if (!identifier.ItsUserDefinedFlag)
            {
                return;
            }

            this.ItsInterfererIdentifierDict.Remove(identifierKey);
            if (identifier.ItsId != null)
            {
                {
                    // Storage is addressed by the real id, not by the dictionary key with its 1000
                    // offset.
                    this.ItsInterfererIdentifierDataModel.RemoveInterfererIdentifier((int)identifier.ItsId);
                }
            }

            this.RebuildInterfererIdentifiers();
        }

        /// <summary>
        /// Edits the identifier.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="identifierKey">The identifier key.</param>
        private void EditIdentifierName(string name, int identifierKey)
        {
            IInterfererIdentifier identifier;
            if (!this.ItsInterfererIdentifierDict.TryGetValue(identifierKey, out identifier))
            {
                return;
            }

            // The entry is removed and re-added under the same key after renaming, so the key does
            // not change.
            this.ItsInterfererIdentifierDict.Remove(identifierKey);

            identifier.ItsName = name;
            this.ItsInterfererIdentifierDict.Add(identifierKey, identifier);

            this.ItsInterfererIdentifierDataModel.SaveInterfererIdentifier(identifier);
        }

        /// <summary>
        /// Changes the interference identifier category.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="identifierKey">The identifier key.</param>
        private void ChangeInterferenceIdentifierCategory(int category, int identifierKey)
        {
            IInterfererIdentifier identifier;
            if (!this.ItsInterfererIdentifierDict.TryGetValue(identifierKey, out identifier))
            {
                return;
            }

            this.ItsInterfererIdentifierDict.Remove(identifierKey);

            // The category is looked up by position, shifted by one. For example, the block's
            // category 0 maps to the second category in the list. An index past the end throws.
            identifier.ItsCategory = InterfererIdentifierDataModel.ItsInterfererCategories.ToList()[category + 1];
            this.ItsInterfererIdentifierDict.Add(identifierKey, identifier);

            this.ItsInterfererIdentifierDataModel.SaveInterfererIdentifier(identifier);
        }

        /// <summary>
        /// Gets the interferer identifiers.
        /// </summary>
        /// <param name="creatorEnum">The creator enum.</param>
        /// <returns>returns an enumerable list of IInterfererIdentifiers</returns>
        private IList<IInterfererIdentifier> GetInterfererIdentifiers(InterfererIdentifierDataModel.InterfererIdentifierCreatorEnum creatorEnum)
        {
            return this.ItsInterfererIdentifierDataModel.GetAllInterfererIdentifiers(creatorEnum);
        }

        /// <summary>
        /// Subscribes to events.
        /// </summary>
        private void SubscribeToEvents()
        {
            var subscribe = this.ItsEventAggregator.GetEvent<CreateInterfererIdentifierEvent>().Subscribe(this.HandleCreateNewInterfererIdentifierRequest);
            //Chrome colors have changed, so we need update identifier blocks to reflect these.
            subscribe = this.ItsEventAggregator.GetEvent<RalnoVan.Chrome.ColorSchemeChangedEvent>().Subscribe((emptyArgs) => this.ItsManagerView.ResetColorScheme());
            //The user has New Tab Selected.
            subscribe = this.ItsEventAggregator.GetEvent<DetailsTabChangedEvent>().Subscribe((args) => { 
                bool isIdentifierBlockSelected = (this.ItsPreviousSelectedInterfererIdentifierBlock != null) && (this.ItsPreviousSelectedInterfererIdentifierBlock.ItsSelectedFlag);
                // If a block was selected on this tab when the user leaves it, its selected state
                // is toggled.
                bool isCurrentTabIdentifierTab = args.ItsPreviouslySelectedTabName == this.ItsManagerView.Name;
                if (isIdentifierBlockSelected && isCurrentTabIdentifierTab)
                {
                    this.ItsPreviousSelectedInterfererIdentifierBlock.ChangeInterfererIdentifierState();
                }                
            });
        }

        /// <summary>
        /// Updates the interferer identifiers so that the in bounds flag is set correctly.
        /// </summary>
        private void UpdateInNextBounds()
        {
            Dictionary<int, IInterfererIdentifier>.Enumerator pairEnumerator = this.ItsInterfererIdentifierDict.GetEnumerator();
            while (pairEnumerator.MoveNext())
            {
                KeyValuePair<int, IInterfererIdentifier> identifier = pairEnumerator.Current;
                // Blocks are matched on name and key joined together, so a renamed identifier only
                // matches a block that was renamed too.
                InterfererIdentifierBlock currentBlock = this.ItsInterfererIdentifierBlocks.FirstOrDefault(block => block.ItsInterfererIdentifierName + block.ItsInterfererIdentifierKey.ToString() == identifier.Value.ItsName + identifier.Key.ToString());
                // This while loop runs at most once, because of the break below. It only guards
                // against a null block or null frequencies.
                while (currentBlock != null && identifier.Value.ItsStartFrequencies != null)
                {
                    foreach (float frequency in identifier.Value.ItsStartFrequencies)
                    {
                        // The flag is set when the first in-band start frequency is found. If none
                        // are in band it ends false; if the list is empty it is left unchanged.
                        if (frequency >= this.ItsMinFrequencyMhz && frequency <= this.ItsMaxFrequencyMhz)
                        {
                            currentBlock.ItsInterfererIdentifierInBandFlag = true;
                            break;
                        }
                        else
                        {
                            currentBlock.ItsInterfererIdentifierInBandFlag = false;
                        }
                    }

                    currentBlock.SetInterfererIdentifierBitmap(currentBlock.ItsInterfererIdentifierTrace);
                    break;
                }
            }
        }


        #region Event Listeners

        /// <summary>
        /// Deletes the event handlers.
        /// </summary>
        /// <param name="block">The block.</param>
        private void DeleteEventHandlers(InterfererIdentifierBlock block)
        {
                block.InterfererIdentifierDeletedEvent.ItsEvent -= this.InterfererIdentifierBlockDeletedEvent;
                block.InterfererIdentifierBlockSelectedStateChangedEvent.ItsEvent -= this.BlockSelectedStateChangedEvent;
                block.EditInterfererIdentifierEvent.ItsEvent -= this.EditInterfererIdentifierEventHandle;
                block.InterfererIdentifierExportEvent.ItsEvent -= this.InterfererIdentifierExport;
        }

        #endregion Event Listeners

        #region Event Handlers

        /// <summary>
        /// Handles the interferer identifier deleted event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void InterfererIdentifierBlockDeletedEvent(object sender, EventArgs e)
        {
            var block = (InterfererIdentifierBlock)sender;

            IInterfererIdentifier identifier;
            if (!this.ItsInterfererIdentifierDict.TryGetValue(block.ItsInterfererIdentifierKey, out identifier))
            {
                return;
            }

            var identifierArgs = new InterfererIdentifierChangedEventArgs()
            {
                ItsInterfererIdentifierKey = block.ItsInterfererIdentifierKey,
                ItsNewInterfererIdentifierName = identifier.ItsName,
                ItsFreqRes = identifier.ItsScaleMhz,
                ItsInterfererIdentifierRssiLine = identifier.ItsLine.Select(a => (int)a).ToArray(),
                ItsInterfererIdentifierHeight = identifier.GetNormalizedHeightRssi(),
                ItsInBoundsFlag = this.InterfererIdentifierHasAnySamplesInBand(identifier),
                ItsSelectedFlag = false
            };

            // Let the inference UC know about it's death.
            this.ItsEventAggregator.GetEvent<InterfererSelectedStateChangedEvent>().Publish(identifierArgs);

            // Delete from the collection.
            this.DeleteIdentifier(block.ItsInterfererIdentifierKey);

            // Unhooking the handlers stops the removed block from raising events into this
            // controller.
            this.DeleteEventHandlers(block);
            this.ItsManagerView.RemoveBlock(block);
        }

        /// <summary>
        /// Handles the Interferer Identifier Export event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void InterfererIdentifierExport(object sender, EventArgs e)
        {
            var block = (InterfererIdentifierBlock)sender;
            IInterfererIdentifier identifier;
            if (!this.ItsInterfererIdentifierDict.TryGetValue(block.ItsInterfererIdentifierKey, out identifier))
            {
                return;
            }

            StringBuilder sb = new StringBuilder();
            this.GetIdentifierInformation(sb, identifier);
            this.GetSampleInformation(sb, identifier);
            this.GetRawDataInformation(sb, identifier);

            SaveFileDialog saveFileDialog = new SaveFileDialog()
            {
                AddExtension = true,
                DefaultExt = ".txt",
                Filter = "Text Files|*.txt",
                SupportMultiDottedExtensions = true
            };

            if (saveFileDialog.ShowDialog() != DialogResult.OK || saveFileDialog.FileName.Length <= 0)
            {
                return;
            }

            // Nothing is written unless the user confirms with a non-empty file name.
            System.IO.File.WriteAllText(saveFileDialog.FileName, sb.ToString());
        }

        private void GetIdentifierInformation(StringBuilder sb, IInterfererIdentifier identifier)
        {
            sb.AppendLine("---------I D E N T I F I E R---------");
            sb.AppendLine("Name / Line / Scale / Location");
            var identifierInfo = String.Format("Name: {0} Line: {1} ItsScaleMhz: {2}", identifier.ItsName, "'" + String.Join(",", identifier.ItsLine) + "'", identifier.ItsScaleMhz) + String.Format(" Latitude: {0} Longitude: {1}", identifier.ItsLatitude, identifier.ItsLongitude);
            sb.AppendLine(identifierInfo);
            sb.AppendLine();
        }

        private void GetSampleInformation(StringBuilder sb, IInterfererIdentifier identifier)
        {
            sb.AppendLine("---------S A M P L E S---------");
            sb.AppendLine("Start / Stop / Resolution (MHz)");
            foreach (IInterfererIdentifierSample sample in identifier.ItsSamples)
            {
                var sampleLine = String.Format("Start: {0}, Stop: {1} - Resolution: {2}", sample.ItsSampleStartMhz, sample.ItsSampleStopMhz, sample.ItsFrequencyResolutionMhz);
                sb.AppendLine(sampleLine);
            }
            sb.AppendLine();
        }

        private void GetRawDataInformation(StringBuilder sb, IInterfererIdentifier identifier)
        {
            int index = 0;

            foreach (IInterfererIdentifierSample sample in identifier.ItsSamples)
            {
                if (sample.ItsSweeps.Count == 0)
                {
                    continue;
                }

                // Samples with no sweeps are skipped, and the number counts only the samples that
                // are written.
                sb.AppendLine("---------D A T A   E L E M E N T       -       S A M P L E " + Convert.ToString(++index));
                sb.Append("Sweep Time ");
                var totalRange = sample.ItsSweepStopMhz - sample.ItsSweepStartMhz;
                SweepDataElement anySweep = sample.ItsSweeps.FirstOrDefault() as SweepDataElement;
                // Each column's spacing comes from the sweep span divided by the payload count of
                // the first sweep, after the values are multiplied by 1000. For example, 100 MHz
                // over 200 points gives 500 per column. This assumes the first sweep is a
                // SweepDataElement.
                var sweepWidthMhz = totalRange * 1000.0F / anySweep.ItsPayloadCount;
                for (int i = 0; i < anySweep.ItsPayloadCount; i++)
                {
                    sb.AppendFormat(" {0:000.000} ", sample.ItsSweepStartMhz *1000.0F + (i * sweepWidthMhz));
                }
                sb.AppendLine();

                // Data Elements.
                foreach (IDataElement sweep in sample.ItsSweeps)
                {
                    sb.AppendFormat("{0:HH:mm:ss.fff} ", sweep.ItsTimestamp);

                    var sweepData = sweep as SweepDataElement;
                    if (null != sweepData)
                    {
                        foreach (byte payload in sweepData)
                        {
                            // Raw payload bytes become dBm through the device's resolution and
                            // offset. For example, 100 * 0.5 + -134 = -84.
                            var dbm = payload * sample.ItsDevice.ItsAmplitudeResolution + sample.ItsDevice.ItsAmplitudeOffset;
                            sb.AppendFormat(" {0:000.000} ", dbm);
                        }
                    }

                    sb.AppendLine();
                }

                sb.AppendLine();
            }
        }

        /// <summary>
        /// Handles the edit interferer identifier event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RalnoVan.Event.InterfererIdentifierChangedEventArgs"/> instance containing the event data.</param>
        private void EditInterfererIdentifierEventHandle(object sender, InterfererIdentifierChangedEventArgs e)
        {
            this.EditIdentifierName(e.ItsNewInterfererIdentifierName, e.ItsInterfererIdentifierKey);
            this.ChangeInterferenceIdentifierCategory(e.ItsCategoryId, e.ItsInterfererIdentifierKey);
        }

        private bool InterfererIdentifierHasAnySamplesInBand(IInterfererIdentifier identifier)
        {
            // This is true when any start frequency lies in the active sweep band, bounds
            // included. An empty list gives false.
            return identifier.ItsStartFrequencies.Any(a => a >= this.ItsMinFrequencyMhz && a <= this.ItsMaxFrequencyMhz);
        }

        /// <summary>
        /// Blocks the state of the selected.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RalnoVan.Event.InterfererIdentifierChangedEventArgs"/> instance containing the event data.</param>
        private void BlockSelectedStateChangedEvent(object sender, InterfererIdentifierChangedEventArgs e)
        {
            IInterfererIdentifier identifier;
            if (!this.ItsInterfererIdentifierDict.TryGetValue(e.ItsInterfererIdentifierKey, out identifier))
            {
                return;
            }

            if (e.ItsControlKeyFlag)
            {
                // A control-click toggles whether all of this identifier's samples are displayed.
                identifier.ItsDisplayAllFlag = !identifier.ItsDisplayAllFlag;
            }

            var identifierBlock = this.ItsManagerView.UpdateBlock(e.ItsInterfererIdentifierKey);
            // The block is remembered so it can be toggled when the details tab changes.
            this.ItsPreviousSelectedInterfererIdentifierBlock = identifierBlock;   

            this.ItsEventAggregator.GetEvent<InterfererSelectedStateChangedEvent>().Publish(new InterfererIdentifierChangedEventArgs()
            {
                ItsInterfererIdentifierKey = identifierBlock.ItsInterfererIdentifierKey,
                ItsNewInterfererIdentifierName = identifierBlock.ItsInterfererIdentifierName,
                ItsSelectedFlag = identifierBlock.ItsSelectedFlag,
                ItsFreqRes = identifier.ItsScaleMhz,
                ItsInterfererIdentifierHeight = identifier.GetNormalizedHeightRssi(),
                ItsInterfererIdentifierRssiLine = identifier.ItsLine.Select(a => (int)a).ToArray(),
                ItsInBoundsFlag = this.InterfererIdentifierHasAnySamplesInBand(identifier)
            });
        }

        #endregion Event Handlers

    }
}
