using System;
using System.Collections.Generic;
using RalnoVan.Diagnostics;
using RalnoVan.Model;
using RalnoVan.Model.TimeWindow;
using RalnoVan.Settings;
using RalnoVan.View;
using RalnoVan.WiSpy;
using UserInterface = a.h;

namespace RalnoVan.Controller
{
    /// <summary>
    ///     Initialized with each new SeismicView. Responsible for pulling
    ///     data from the DataModel and displaying it in the SeismicView.
    /// </summary>
    public class SeismicController : IDisposable
    {
        #region Fields (4) 

        private readonly DataStore _itsDataStore;
        
        private readonly DataWindow _itsDataWindow;

        private readonly SeismicView _itsSeismicView;

        /// <summary>
        /// Recent sweeps for the view. The view is handed this buffer on every window change. 30 is
        /// the capacity passed to SizeCappedList.
        /// </summary>
        private SizeCappedList<List<byte>> _itsSweepBuffer = new SizeCappedList<List<byte>>(30);

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        ///     Bind the SeismicController to a DataStore and a SeismicView.
        /// </summary>
        /// <param name="dataStore">DataStore containing data live or from a file.</param>
        /// <param name="seismicView">The seismic view to be controlled by this object.</param>
        public SeismicController(DataStore dataStore, DataWindow dataWindow, SeismicView seismicView)
        {
            _itsDataStore = dataStore;
            _itsDataWindow = dataWindow;
            _itsSeismicView = seismicView;
            // Subscribes at construction, so Dispose must be called to drop the subscriptions.
            HookEvents();
        }

        #endregion Constructors 
        #region Methods (7) 

        #region Public Methods (1) 

        /// <summary>
        ///     Clears out the sweep buffer, unsubscribes from events and leaves
        ///     this object ready to get thrown away.
        /// </summary>
        public void Dispose()
        {
            // Cleared before unhooking; once unhooked, no handler can refill it.
            _itsSweepBuffer.Clear();
            UnhookEvents();
        }

        #endregion Public Methods 

        #region Private Methods (6) 

        /// <summary>
        /// A window change discards every buffered sweep. After that the buffer grows again only
        /// through WispyDataAlteredEvent. The noise floor is set from the session before the view
        /// is invalidated.
        /// </summary>
        private void DataWindow_DataWindowAlteredEvent(object sender, DataWindowAlteredEventArgs e)
        {
            _itsSweepBuffer.Clear();
            _itsSeismicView.ItsNoiseFloor = _itsDataStore.ItsSessionInfo.ItsExpectedNoiseFloorRssi;
            FillSweepBuffer();
            _itsSeismicView.ItsSweepBuffer = _itsSweepBuffer;
            _itsSeismicView.Invalidate();
        }

        private void DataWindow_WispyDataAlteredEvent(object sender, Model.TimeWindow.DataWindowDataEventArgs<SweepData> e)
        {
            // Sweeps are appended in arrival order. The view is redrawn once per event, not once
            // per sweep.
            foreach (SweepData data in e.AddedData)
            {
                _itsSweepBuffer.Add(data);
            }

            _itsSeismicView.Invalidate();
        }

        /// <summary>
        /// Despite its name, this only rebuilds the view's frequency descriptor from the session
        /// info and adds nothing to the buffer. For the device name compared here the existing
        /// descriptor is left as it is. ItsDeviceName must not be null.
        /// </summary>
        private void FillSweepBuffer()
        {
            if (!_itsDataStore.ItsSessionInfo.ItsDeviceName.Equals(UserInterface.av(2933)))
            {
                var frequencyDescriptor = new FrequencyDescriptor
                {
                    ItsNumberOfFrequencyPoints = _itsDataStore.ItsSessionInfo.ItsReadingsPerSweep,
                    ItsMinFrequencyMhz = _itsDataStore.ItsSessionInfo.ItsMinFrequencyMhz,
                    ItsMaxFrequencyMhz = _itsDataStore.ItsSessionInfo.ItsMaxFrequencyMhz
                };
                _itsSeismicView.ItsFrequencyDescriptor = frequencyDescriptor;
            }
        }

        private void HookEvents()
        {
            _itsDataWindow.DataWindowAlteredEvent.ItsEvent += DataWindow_DataWindowAlteredEvent;
            _itsDataWindow.WispyDataAlteredEvent.ItsEvent += DataWindow_WispyDataAlteredEvent;
            _itsSeismicView.Resize += ControlResizeHandler;
        }

        private void UnhookEvents()
        {
            _itsDataWindow.DataWindowAlteredEvent.ItsEvent -= DataWindow_DataWindowAlteredEvent;
            _itsDataWindow.WispyDataAlteredEvent.ItsEvent -= DataWindow_WispyDataAlteredEvent;
            _itsSeismicView.Resize -= ControlResizeHandler;
        }

        private void ControlResizeHandler(object sender, EventArgs e) 
        {
            // Re-read from settings on every resize, so a changed X axis setting shows up at the
            // next resize.
            _itsSeismicView.ItsXAxisStyle = (RalnoVan.Enum.XAxisStyles)RalnoVan.Settings.Settings.XAxisStyle;
            FillSweepBuffer();
        }

        #endregion Private Methods 
        #endregion Methods 
    }

    /// <summary>
    ///     Event args for when a session is deleted.
    /// </summary>
    public class SessionDeleteEventArgs : EventArgs
    {
        #region Fields (1) 

        /// <summary>
        /// Set only through the constructor and never changed afterwards.
        /// </summary>
        private int _itsSessionIdToDelete;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        ///     Default constructor.  Sets ItsSessionIdToDelete.
        /// </summary>
        /// <param name="id"></param>
        public SessionDeleteEventArgs(int id)
        {
            ItsSessionIdToDelete = id;
        }

        #endregion Constructors 
        #region Properties (1) 

        /// <summary>
        ///     Gets the id of the session to delete.
        /// </summary>
        public int ItsSessionIdToDelete 
        {
            get
            {
                return _itsSessionIdToDelete;
            }

            private set
            {
                _itsSessionIdToDelete = value;
            }
        }

        #endregion Properties 
    }
}
