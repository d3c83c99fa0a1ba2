using System;
using RalnoVan.Core.IO;
using Ralnovan.WiSpy;

namespace RalnoVan.WiSpy
{
	/// <summary>
	/// Forms the primary container for device information.
	/// </summary>
	public abstract class Device
	{
		/// <summary>
		/// Shared by all devices and not locked, so each instance gets the next number only when
		/// construction is single-threaded; the uint wraps to zero after its maximum.
		/// </summary>
		private static uint _netIdCounter;
		protected uint _netId;


		private string _name;
		private Guid _id;
        private string _description;

		public abstract FileType Type { get; }
		/// <summary>
		/// Name of the device.
		/// </summary>
		public string Name
		{
			get { return _name; }
		}

		/// <summary>
		/// Id of the device.
		/// </summary>
		public Guid Id
		{
			get { return this._id; }
		}

		public uint NetId
		{
			get { return this._netId; }
		}

       
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
            }
        }
		/// <summary>
		/// Hardware version.
		/// </summary>
		public abstract HardwareVersion Version { get; }

		/// <summary>
		/// Sweep Parameters for this device.
		/// </summary>
		public abstract ISweepSettings SweepSettings { get; set; }

		/// <summary>
		/// Capabilities of this device.
		/// </summary>
		public abstract IDeviceCapabilities Capabilities { get; }

		/// <summary>
		/// Rssi offset common to all devices.
		/// </summary>
		public abstract float AmplitudeOffset { get; }

		/// <summary>
		/// Rssi resolution common to all devices.
		/// </summary>
		public abstract float AmplitudeResolution { get; }

		/// <summary>
		/// Maximum Rssi level.
		/// </summary>
		public abstract int MaxRssi { get; }


        
		/// <summary>
		/// Open a device.
		/// </summary>
		public abstract void Open();

		/// <summary>
		/// Close a device.
		/// </summary>
		public abstract void Close();

		/// <summary>
		/// Event to be called when a sweep read completes.
		/// </summary>
		public event EventHandler<SweepEventArgs> SweepRead;

		/// <summary>
		/// To be called when a sweep is read.
		/// </summary>
		/// <param name="sweepPacket">Sweep read.</param>
		protected virtual void OnSweepRead(SweepData sweepPacket)
		{
			// A sweep with fewer or more points than the current settings is dropped without
			// raising the event.
			if (SweepRead != null)
				if (sweepPacket.Count == (this.SweepSettings.NumberOfPoints)) //If the device didn't supply all of the data - don't pass it along
                    SweepRead(this, new SweepEventArgs(sweepPacket));
		}

		/// <summary>
		/// Construction.
		/// </summary>
		/// <param name="name">Name to be applied to this device.</param>
		public Device(string name)
		{
			// A null name gets past the first test and then throws NullReferenceException on
			// Length instead of reaching the else branch.
			if (name != null || name.Length > 0)
			{
				_name = name;
				_id = Guid.NewGuid();
				// The Guid identifies the device locally while NetId is a small per-process
				// sequence number.
				_netId = _netIdCounter++;
			}
			else
				throw new ArgumentNullException("Invalid device name specified.");
		}

        /// <summary>
        /// Cuts down routing for toString() - will shortcut to the Name of the device.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return this._name;
        }
    }
}
