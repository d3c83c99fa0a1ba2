/*
 * Represents a device reached over the network rather than read from hardware. Its settings,
 * capabilities and amplitude scaling are supplied at construction. Sweeps arrive from outside
 * through SweepReceived. Open and Close only raise SendCommandBlock, so that a subscriber can send
 * the matching command to the remote side.
 */
using System;
using Ralnovan.WiSpy;

using RalnoVan.Core.IO;
using RalnoVan.WiSpy;

namespace RalnoVan.WiSpy.Devices {
    public class NetWiSpy : Device {
        /// <summary>
        /// With no subscribers, Open and Close have no effect.
        /// </summary>
        public event EventHandler<NetworkCommandEventArgs> SendCommandBlock;
        private ISweepSettings _sweepSettings;
        private IDeviceCapabilities _capabilities;
        private float _ampOffset;
        private float _ampRes;

        public NetWiSpy(string name, ISweepSettings settings, uint id, IDeviceCapabilities capabilities, float ampOffset, float ampRes) : base(name) {
            Description = name;
            _sweepSettings = settings;
            _capabilities = capabilities;
            _ampOffset = ampOffset;
            _ampRes = ampRes;
            // Sets the inherited _netId field to the supplied id.
            _netId = id;
        }

        public override FileType Type {
            get { return FileType.Network; }
        }

        public override HardwareVersion Version {
            get { return _capabilities.Version; }
        }

        public override ISweepSettings SweepSettings {
            get { return _sweepSettings; }
            set { _sweepSettings = value; }
        }

        public override IDeviceCapabilities Capabilities {
            get { return _capabilities; }
        }

        public override float AmplitudeOffset {
            get { return _ampOffset; }
        }

        public override float AmplitudeResolution {
            get { return _ampRes; }
        }

        public override int MaxRssi {
            get { return 256; }
        }

        public void SweepReceived(SweepData sweep) {
            DateTime time = sweep.ItsTimestamp;
            // Sweeps whose timestamp year falls outside the open range between the two bounds are
            // dropped silently instead of being raised through OnSweepRead.
            if (time.Year > 2000 && sweep.ItsTimestamp.Year < 2030) OnSweepRead(sweep);
        }

        #region Overrides
        /// <summary>
        /// non blocking - fire and forget opening of a device.
        /// </summary>
        public override void Open() {
            EnableDevice();
        }

        /// <summary>
        /// non blocking - fire and forget closing of a device.
        /// </summary>
        public override void Close() {
            DisableDevice();
        }

        #endregion

        private void EnableDevice() {
            // Open sends one command block carrying SetScan followed by Enable, while Close sends
            // a single Disable.
            if (SendCommandBlock != null)
                SendCommandBlock(this,new NetworkCommandEventArgs(NetworkBlock.CommandType.SetScan, NetworkBlock.CommandType.Enable));
        }

        private void DisableDevice() {
            if (SendCommandBlock != null)
                SendCommandBlock(this, new NetworkCommandEventArgs(NetworkBlock.CommandType.Disable));
        }
    }
}
