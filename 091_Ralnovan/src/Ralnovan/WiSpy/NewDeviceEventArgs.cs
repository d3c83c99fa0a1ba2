using System;

namespace Ralnovan.WiSpy
{
    /// <summary>
    /// EventArgs for the <see cref="WiSpyApp.NewDeviceEvent"></see> delegate.
    /// </summary>
    public class NewDeviceEventArgs : EventArgs
    {
        /// <summary>
        /// Fields are assigned only in the constructor, so every property reflects the device as it
        /// was when the event was raised.
        /// </summary>
        private string _name;
        private ISweepSettings _settings;
        private uint _id;
        private IDeviceCapabilities _capabilities;
        /// <summary>
        /// Amplitude offset is in dBm; resolution has no unit stated here.
        /// </summary>
        private float _ampOffset;
        private float _ampRes;

        /// <summary>
        /// Name of the device
        /// </summary>
        public string Name { get { return _name; } }
        /// <summary>
        /// Current settings of the device when the device was connected.
        /// </summary>
        public ISweepSettings Settings { get { return _settings; } }
        /// <summary>
        /// The device id
        /// </summary>
        public uint Id { get { return _id; } }
        /// <summary>
        /// The device's capabilities
        /// </summary>
        public IDeviceCapabilities Capabilities { get { return _capabilities; } }
        /// <summary>
        /// The device's amplitude offset in dBm
        /// </summary>
        public float AmpOffset { get { return _ampOffset; } }
        /// <summary>
        /// The device's amplitude resolution
        /// </summary>
        public float AmpRes { get { return _ampRes; } }

        /// <summary>
        /// Constructor for Ralnovan.WiSpy.NewDeviceEventArgs
        /// </summary>
        public NewDeviceEventArgs(string name, uint id, IDeviceCapabilities capabilities, ISweepSettings settings, float ampOffset, float ampRes)
        {
            // Values are stored as passed; a null name, settings or capabilities is not rejected
            // here and reaches listeners unchanged.
            _name = name;
            _settings = settings;
            _id = id;
            _capabilities = capabilities;
            _ampOffset = ampOffset;
            _ampRes = ampRes;
        }
    }
}
