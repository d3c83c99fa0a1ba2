/*
 * Carries a device's name, id, capabilities, sweep settings, amplitude offset and amplitude
 * resolution. The constructor sets each value once, and read-only getters expose them, so the
 * fields cannot be reassigned after the event is raised.
 */
using System;
using Ralnovan.WiSpy;

namespace RalnoVan.WiSpy
{
    public class NewDeviceEventArgs : EventArgs
    {
        private string _name;
        private ISweepSettings _settings;
        private UInt32 _id;
        private IDeviceCapabilities _capabilities;
        private float _ampOffset;
        private float _ampRes;
        
 	    public string Name 
		{ 
			get { return _name;} 
		}
        
        public ISweepSettings Settings
        {
            get { return _settings; }

        }

 	    public UInt32 Id 
        { 
            get{ return _id;}    
        }

        public IDeviceCapabilities Capabilities
        {
            get { return _capabilities; }
        }

        public float AmpOffset
        {
            get { return _ampOffset; }
        }

        public float AmpRes
        {
            get { return _ampRes; }
        }



        /// <summary>
        /// The parameter order differs from DeviceFactory.CreateNetworkDevice, which takes the
        /// settings before the id. Here the id and capabilities sit between name and settings, so
        /// check positions when forwarding arguments.
        /// </summary>
        public NewDeviceEventArgs(string name, UInt32 id, IDeviceCapabilities capabilities, ISweepSettings settings, float ampOffset, float ampRes)
        {
            _name = name;
            _settings = settings;
            _id = id;
            _capabilities = capabilities;
            _ampOffset = ampOffset;
            _ampRes = ampRes;

        }

    }
}
