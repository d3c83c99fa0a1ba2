using System;
using System.Net;

namespace Ralnovan.WiSpy
{
    /// <summary>
    /// Parses the packet from the Chanspy server discovery and probe process and
    /// fills in an object with the hostname and version of the server.
    /// </summary>
    public class ServerInfo : IServerInfo
    {
        #region ~~ FIELDS ~~

        private string   _hostName;
        private int      _protocolVersion;
        private int      _port;
        private IPAddress _address;
        private DateTime _timestamp;

        #endregion
        #region ~~ PROPERTIES ~~

        /// <summary>
        /// The name of the machine that is running the server. 
        /// Internet convention says that underscore is not allowed in machine names.
        /// </summary>
        public string HostName
        {
            get { return _hostName; }
            set { _hostName = value; }
        }

        /// <summary>
        /// The version of the server.  Can be used to decide if the device can
        /// communicate with the server, or vice-versa.
        /// </summary>
        public int ProtocolVersion
        {
            get { return _protocolVersion; }
            set { _protocolVersion = value; }
        }

        /// <summary>
        /// The port number for the chanspy service on the host
        /// </summary>
        public int Port
        {
            get { return _port; }
            set { _port = value; }
        }

        /// <summary>
        /// The IP Address (v4) of the host.  If you want, this can be converted to a string:
        /// <c>Server.Address.ToString();</c>
        /// </summary>
        public IPAddress Address
        {
            get { return _address; }
            set { _address = value; }
        }

        /// <summary>
        /// The timestamp of the received response.  Can be used to determine the last time a host has been detected.
        /// </summary>
        public System.DateTime Timestamp
        {
            get { return _timestamp; }
            set { _timestamp = value; }
        }

        #endregion
        #region ~~ CONSTRUCTORS ~~

        /// <summary>
        /// Creates an empty <c>ServerInfo</c> object.  It is up to the caller to fill in the fields.
        /// </summary>
        public ServerInfo()
        {
        }

        /// <summary>
        /// Constructs a <c>ServerInfo</c> incorporating the given IP address and port number.
        /// </summary>
        /// <param name="address">The IP Address (v4) of the host computer.</param>
        /// <param name="port">The port number to use to communicate with the chanspy server.</param>
        public ServerInfo(IPAddress address, int port)
        {
            // Only address and port are set here; HostName stays null, ProtocolVersion 0 and
            // Timestamp DateTime.MinValue until the caller fills them in.
            _address = address;
            _port = port;
        }
        #endregion

        #region ~~ METHODS ~~

        /// <summary>
        /// Overrides the default implementation to describe the <c>ServerInfo</c>.
        /// </summary>
        /// <returns>String describing the host IP address, port number and timestamp.</returns>
        public override string ToString()
        {
            // Remember... our ctor just stuffs in the IP address, it doesn't look these values up yet
            return string.Format("{0}:{1} [{2}]", _address, _port, _timestamp);
        }


        /// <summary>
        /// Two ServerInfo objects are equal when address and port match; host name, protocol
        /// version and timestamp are ignored, so a later response from the same server compares
        /// equal to the earlier one. Any subclass of ServerInfo can match; any other type or null
        /// gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool bIsEqual = false;
            ServerInfo otherObj = obj as ServerInfo;

            // object.Equals is used for the address so that two objects with a null Address
            // compare equal instead of throwing.
            if (null != otherObj)
            {
                // we don't really care about the timestamp
                bIsEqual = object.Equals(otherObj.Address, _address) && otherObj.Port.Equals(_port);
            }
            return bIsEqual;
        }

        public override int GetHashCode()
        {
            return (null == _address ? 0 : _address.GetHashCode()) ^ _port.GetHashCode();
        }
        #endregion
    }

    /// <summary>
    /// Associates a parameter preset with a name for storage and retrieval.
    /// </summary>
    [Serializable]
    public class PresetConfig
    {
        /// <summary>
        /// The class is marked Serializable, so these private fields make up the stored form of a
        /// preset; renaming or retyping them changes what stored presets look like.
        /// </summary>
        private string _name;
        private float _startFreqMhz;
        private float _stopFreqMhz; 
        private float _bwResKhz;    // Bandwidth Resolution (kHz)
        private float _channelSpaceKhz;
        private int _numReads;

        /// <summary>
        /// Note the argument order: channel spacing comes before filter bandwidth, unlike the field
        /// order, and both are floats, so swapped arguments still compile. minFreqMhz and
        /// maxFreqMhz become the start and stop frequencies.
        /// </summary>
        public PresetConfig(
            string name, 
            float minFreqMhz, 
            float maxFreqMhz, 
            float channelSpaceKhz, 
            float filterBandwidthKhz, 
            int  numReads)
        {
            _name = name;
            _startFreqMhz = minFreqMhz;
            _stopFreqMhz = maxFreqMhz;
            // This field backs FilterBandwidthKhz.
            _bwResKhz = filterBandwidthKhz;
            _channelSpaceKhz = channelSpaceKhz;
            _numReads = numReads;
        }

        /// <summary>
        /// The descriptive name of the Preset configuration.
        /// </summary>
        public string Name
        {
            set { _name = value; }
            get { return _name; }
        }

        /// <summary>
        /// The low end of the frequency spectrum to be investigated in megahertz.
        /// </summary>
        public float StartFrequencyMhz
        {
            set { _startFreqMhz = value; }
            get { return _startFreqMhz; }
        }

        /// <summary>
        /// The high end of the frequency spectrum to be investigated in megahertz.
        /// </summary>
        public float StopFrequencyMhz
        {
            set { _stopFreqMhz = value; }
            get { return _stopFreqMhz; }
        }

        /// <summary>
        /// The width of the focus channel in Khz.
        /// </summary>
        public float FilterBandwidthKhz
        {
            set { _bwResKhz = value; }
            get { return _bwResKhz; }
        }

        /// <summary>
        /// The distance between channels in Khz.
        /// </summary>
        public float ChannelSpaceKhz
        {
            set { _channelSpaceKhz = value; }
            get { return _channelSpaceKhz; }
        }

        /// <summary>
        /// The number of times to poll a device for information about the spectrum.  
        /// This is generally used internally.
        /// </summary>
        public int NumReads
        {
            set { _numReads = value; }
            get { return _numReads; }
        }
        #region ~~ METHODS ~~

        /// <summary>
        /// Overrides the ToString method but simply returns the Name property value.
        /// </summary>
        /// <returns>The name of the device configuration parameter.</returns>
        public override string ToString()
        {
            // because that's what we use to identify it
            return Name;
        }

        #endregion 

    }
}
