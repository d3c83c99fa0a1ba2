/*
 * Event data that names a device either by its Device object or by its path string. Each
 * constructor fills only one of the two and leaves the other null, so handlers must check which
 * one is set.
 */
using System;

namespace RalnoVan.WiSpy {
    public partial class DeviceEventArgs : EventArgs {
        private Device _device;
        private string _path;

        public Device Device { 
            get { return _device; }
            internal set { _device = value;} 
        }
        public string Path {
            get {return _path;}
            internal set {_path = value;}
        }

        public DeviceEventArgs(Device device) {
            Device = device;
        }

        public DeviceEventArgs(string path) {
            Path = path;
        }
    }
}
