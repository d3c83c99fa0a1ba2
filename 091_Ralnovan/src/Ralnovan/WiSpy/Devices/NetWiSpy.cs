using Ralnovan.Core.IO;
using System;
using System.Runtime.CompilerServices;

namespace Ralnovan.WiSpy.Devices
{
    /// <summary>
    /// Stands in for an analyzer attached to a remote server. Open and Close send commands through
    /// SendCommandBlock instead of touching hardware.
    /// </summary>
    public class NetWiSpy : Device
    {
        // Fields
        private ISweepSettings _sweepSettings;
        private IDeviceCapabilities _capabilities;
        private float _ampOffset;
        private float _ampRes;
        public event EventHandler<NetworkCommandEventArgs> SendCommandBlock;

        public NetWiSpy(string name, ISweepSettings settings, uint id, IDeviceCapabilities capabilities, float ampOffset, float ampRes) : base(name)
        {
            Description = name;
            _sweepSettings = settings;
            _capabilities = capabilities;
            _ampOffset = ampOffset;
            _ampRes = ampRes;
            _netId = id;
        }

        public void SweepReceived(SweepData sweep)
        {
            // Accepts only timestamps with a year after 2000 and before 2030 (0x7d0 to 0x7ee);
            // other sweeps are dropped.
            if ((sweep.Timestamp.Year > 0x7d0) && (sweep.Timestamp.Year < 0x7ee))
            {
                OnSweepRead(sweep);
            }
        }

        private void EnableDevice()
        {
            if (SendCommandBlock != null)
            {
                // Sends the scan settings first, then Enable, so the remote device starts with
                // this device's configuration.
                SendCommandBlock(this, new NetworkCommandEventArgs(NetworkBlock.CommandType.SetScan, NetworkBlock.CommandType.Enable));
            }
        }

        private void DisableDevice()
        {
            if (SendCommandBlock != null)
            {
                SendCommandBlock(this, new NetworkCommandEventArgs(NetworkBlock.CommandType.Disable));
            }
        }

        // Properties
        public override float AmplitudeOffset
        {
            get
            {
                return _ampOffset;
            }
        }

        public override float AmplitudeResolution
        {
            get
            {
                return _ampRes;
            }
        }

        public override IDeviceCapabilities Capabilities
        {
            get
            {
                return _capabilities;
            }
        }

        public override int MaxRssi
        {
            get
            {
                return 0x100;
            }
        }

        public override ISweepSettings SweepSettings
        {
            get
            {
                return _sweepSettings;
            }
            set
            {
                _sweepSettings = value;
            }
        }

        public override FileType Type
        {
            get
            {
                return FileType.Network;
            }
        }

        public override HardwareVersion Version
        {
            get
            {
                return _capabilities.Version;
            }
        }

        /// <summary>
        /// Nothing happens when no command handler is attached.
        /// </summary>
        public override void Open()
        {
            EnableDevice();
        }

        public override void Close()
        {
            DisableDevice();
        }


    }
}
