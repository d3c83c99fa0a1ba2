/*
 * Holds a server endpoint's address and port, along with its host name, protocol version and a
 * timestamp, and gives it value equality on the endpoint alone.
 */
namespace RalnoVan.WiSpy
{
    using System;
    using System.Net;
    using Ralnovan.WiSpy;

    public class ServerInfo : Ralnovan.WiSpy.IServerInfo
    {
        private IPAddress _address;
        private string _hostName;
        private int _port;
        private int _protocolVersion;
        private DateTime _timestamp;

        public ServerInfo()
        {
        }

        public ServerInfo(IPAddress address, int port)
        {
            this._address = address;
            this._port = port;
        }
     
        /// <summary>
        /// Only Address and Port decide equality. HostName, ProtocolVersion and Timestamp are
        /// ignored, so two entries for the same endpoint seen at different times compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool isEqual = false;
            ServerInfo info = obj as ServerInfo;
            if (info != null)
            {
                isEqual = info.Address.Equals(this._address) && info.Port.Equals(this._port);
            }
            return isEqual;
        }

        /// <summary>
        /// Combines the same two fields that Equals uses, so equal objects hash alike. A null
        /// address contributes 0; for example, a null address with port 8080 hashes to 8080 ^
        /// 8080.GetHashCode(), which is 8080 ^ 8080 = 0.
        /// </summary>
        public override int GetHashCode()
        {
            return ((this._address == null) ? 0 : this._address.GetHashCode()) ^ this._port.GetHashCode();
        }

        /// <summary>
        /// Produces "address:port [timestamp]". A null address prints as nothing, because
        /// string.Format writes null arguments as empty strings.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}:{1} [{2}]", this._address, this._port, this._timestamp);
        }

        public IPAddress Address
        {
            get
            {
                return this._address;
            }
            set
            {
                this._address = value;
            }
        }

        public string HostName
        {
            get
            {
                return this._hostName;
            }
            set
            {
                this._hostName = value;
            }
        }

        public int Port
        {
            get
            {
                return this._port;
            }
            set
            {
                this._port = value;
            }
        }

        public int ProtocolVersion
        {
            get
            {
                return this._protocolVersion;
            }
            set
            {
                this._protocolVersion = value;
            }
        }

        public DateTime Timestamp
        {
            get
            {
                return this._timestamp;
            }
            set
            {
                this._timestamp = value;
            }
        }
    }
}
