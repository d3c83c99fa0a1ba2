using System;
using Ralnovan.Core.IO;
using System.Net.Sockets;
using System.Diagnostics;

namespace Ralnovan.WiSpy
{
    public abstract class Device
    {
        #region Properties
        public string Name
        {
            get { return _name; }
        }

        public Guid Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Network id, unique among current instances of classes of this type.
        /// </summary>
        public uint NetId
        {
            get { return _netId; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }
        #endregion

        #region Abstract and Virtual Members
        public abstract Core.IO.FileType Type
        {
            get;
        }

        public abstract HardwareVersion Version { get; }

        public abstract ISweepSettings SweepSettings { get; set; }

        public abstract IDeviceCapabilities Capabilities { get; }

        public abstract float AmplitudeOffset { get; }

        public abstract float AmplitudeResolution { get; }

        public abstract int MaxRssi { get; }

        public abstract void Open();

        public abstract void Close();
        #endregion

        #region Events
        /// <summary>
        /// Invoked when a sweep has been read by the device and is ready for analysis.
        /// </summary>
        public event EventHandler<SweepEventArgs> SweepRead;
        #endregion

        #region Constructors
        public Device(string name)
        {
            if (name != null ||
                name.Length > 0)
            {
                _name = name;
                // Each instance gets a fresh Guid, independent of NetId.
                _id = Guid.NewGuid();
                // Post-increment, so the first device gets NetId 0 and the next gets 1. The
                // counter never goes down, so an id is not handed out twice until the uint wraps
                // to 0 after 4,294,967,295.
                _netId = _netIdCounter++;
            }
            else
            {
                throw new ArgumentNullException("Invalid device name specified.");
            }
        }
        #endregion

        #region Protected and Private Members
        protected uint _netId;

        /// <summary>
        /// Shared by every Device subclass, so net ids come from one sequence for all device types.
        /// </summary>
        private static uint _netIdCounter = 0;

        private string _name;
        private Guid _id;
        private string _description;

        protected virtual void OnSweepRead(SweepData sweepPacket)
        {
            // The event is raised only when it has subscribers and the sweep holds exactly
            // SweepSettings.NumberOfPoints points. Shorter or longer sweeps are dropped without
            // notice.
            if (SweepRead != null && 
                sweepPacket.Count == SweepSettings.NumberOfPoints)
            {
                Debug.Assert(sweepPacket.Count == SweepSettings.NumberOfPoints);
                SweepRead(this, new SweepEventArgs(sweepPacket));
            }
        }
        #endregion

        #region Overrides
        public override string ToString()
        {
            return _name;
        }
        #endregion
    }
}
