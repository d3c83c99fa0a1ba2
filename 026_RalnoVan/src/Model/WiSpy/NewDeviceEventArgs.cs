/*
 * Event data for a newly reported device: its name, numeric id, capabilities, sweep settings, and
 * amplitude offset and resolution. All are fixed at construction and exposed only through
 * read-only properties.
 */
using System;

namespace RalnoVan.Model.WiSpy {
    public sealed class NewDeviceEventArgs : EventArgs {
        private string _name;
        private ISweepSettings _settings;
        private UInt32 _id;
        private IDeviceCapabilities _capabilities;
        private Single _ampOffset;
        private Single _ampRes;

        /// <summary>
        /// Each argument goes straight into its field with no checks, so a null name, capabilities
        /// or settings reaches the event handler unchanged.
        /// </summary>
        public NewDeviceEventArgs(string name, UInt32 id, IDeviceCapabilities capabilities, ISweepSettings settings, Single ampOffset, Single ampRes) {
            _name = name;
            _settings = settings;
            _id = id;
            _capabilities = capabilities;
            _ampOffset = ampOffset;
            _ampRes = ampRes;
        }

        public string Name {
            get {
                return _name;
            }
        }

        public ISweepSettings Settings {
            get {
                return _settings;
            }
        }

        public UInt32 Id {
            get {
                return _id;
            }
        }

        public IDeviceCapabilities Capabilities {
            get {
                return _capabilities;
            }
        }

        public Single AmpOffset {
            get {
                return _ampOffset;
            }
        }

        public Single AmpRes {
            get {
                return _ampRes;
            }
        }
    }
}
