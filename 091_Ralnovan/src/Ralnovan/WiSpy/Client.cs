using System;
using System.Collections.Generic;
using RalnoVan.Utils;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using RalnoVan.WiSpy.Devices;
using RalnoVan.WiSpy;

namespace Ralnovan.WiSpy
{
	public class Client : NetworkConnection
	{
		#region fields
		private IServerInfo _server;
		private ManualResetEvent _connectDone;
		private ClientDeviceCollection _devices;
		#endregion

		#region events

        public event EventHandler<NewDeviceEventArgs> NewDevice;
		public event EventHandler<NetworkClientDisabledEventArgs> DisableDeviceReceived;
		public event EventHandler<NetworkClientDisabledEventArgs> ShutdownReceived;

		#endregion

		#region constructors
		/// <summary>
		/// Constructs a network client but does not connect to the server.  This allows you to register for
		/// the NewDevice event.
		/// </summary>
		/// <param name="server">the information about the server</param>
		public Client(IServerInfo server)
			: base(null)
		{
			_server = server;
			_client = new TcpClient();
			_connectDone = new ManualResetEvent(false);
			_devices = new ClientDeviceCollection();
		}
		#endregion

		#region properties
		public IServerInfo Server
		{
			get { return _server; }
		}

		public ClientDeviceCollection DeviceCollection
		{
			get { return _devices; }
		}
		#endregion

		#region public operations

		/// <summary>
		/// Connects to the server.
		/// </summary>
		public bool Connect()
		{
            if (!_client.Connected)
            {
                try
                {
                    IPEndPoint endpoint = new IPEndPoint(_server.Address, _server.Port);
                    _client.Connect(endpoint);
                }
                catch (SocketException )
                {
                    return false;
                }
            }
			return true;
		}

        public bool RegisterDevice(NetWiSpy device)
        {
            bool success = false;
            success = _devices.Add(device);
            if (success)
            {
                device.SendCommandBlock += SendCommand;
            }
            return success;
        }

        private void SendCommand(object sender, NetworkCommandEventArgs e)
        {
            NetWiSpy device = sender as NetWiSpy;
            if (null != device)
            {
                if (1 == e.Commands.Count)
                {
                    CommandBlock command = BuildCommandBlock(device, e.Command);
                    SendFrame(NetworkMessageFactory.BuildFrame(command));
                }
                else
                {
                    List<NetworkBlock> commands = new List<NetworkBlock>(e.Commands.Count);
                    foreach (NetworkBlock.CommandType commandType in e.Commands)
                    {
                        CommandBlock command = BuildCommandBlock(device, commandType);
                        commands.Add(command);
                    }
                    SendFrame(NetworkMessageFactory.BuildFrame(commands));
                }
            }
        }

        private CommandBlock BuildCommandBlock(Device device, NetworkBlock.CommandType command)
        {
            CommandBlock block = new CommandBlock();
            block.Id = device.NetId;
            block.Command = command; 
            if(command == NetworkBlock.CommandType.SetScan)
            {
                block.StartFreqKhz = (uint)(device.SweepSettings.StartFrequency / 1000);
                block.FreqResHz = (uint)(device.SweepSettings.FreqResolution);
                block.NumFreqPts = device.SweepSettings.NumberOfPoints;
                block.FilterBwHz = device.SweepSettings.FilterBandwidthIndex;
            }
            return block;
        }

		#endregion

		#region private operations

		/// <summary>
		/// Calls the device handler for each block received.
		/// </summary>
		/// <param name="block">the network block</param>
		protected override void ProcessBlock(INetworkBlock block)
		{
			switch (block.Type)
			{
				case NetworkBlock.BlockType.Device:
					DeviceBlockReceived((DeviceBlock)block);
					break;

				case NetworkBlock.BlockType.Sweep:
					SweepBlockReceived((SweepBlock)block);
					break;

				case NetworkBlock.BlockType.Command:
					CommandBlockReceived((CommandBlock)block);
					break;
			}
		}

		private void DeviceBlockReceived(DeviceBlock block)
		{
			if ((ushort)block.Version > 0)
			{
				if (null != NewDevice)
				{
					string displayName = block.Name + " [" + ((IPEndPoint)_client.Client.RemoteEndPoint).Address +"]";

                    ISweepSettings settings = null;
                    IDeviceCapabilities capabilities = null;
                    switch (block.Version)
                    {
                        case HardwareVersion.WiSpy24x:
                            capabilities = new Capabilities24x();
                            settings = new SweepSettings24x();
                            break;

                        case HardwareVersion.WiSpy24i:
                            capabilities = new Capabilities24i();
                            settings = new SweepSettings(capabilities);
                            break;

                        case HardwareVersion.WiSpy900x:
                            capabilities = new Capabilities900x();
                            settings = new SweepSettings(capabilities);
                            break;

                        case HardwareVersion.WiSpyDBx:
                            capabilities = new CapabilitiesDbx();
                            settings = new SweepSettings(capabilities);
                            break;
                    }

                    if (null != settings)
                    {
                            settings.StartFrequency = block.StartFreqKhz * 1000f;
                            settings.FreqResolution = block.FreqResHz;
                            settings.StopFrequency = settings.StartFrequency + (settings.FreqResolution * (block.NumFreqPts - 1));
                    }
					NewDevice(this, new NewDeviceEventArgs(displayName, block.Id, capabilities, settings,
						block.AmplitudeOffset, block.AmplitudeResolution));
				}
			}
		}

		private void OnShutdownReceived()
		{
			if (null != ShutdownReceived)
			{
				ShutdownReceived(this, new NetworkClientDisabledEventArgs());
			}
		}

        private void OnDisableDeviceReceived(Device device)
        {
            if (null != DisableDeviceReceived)
            {
                DisableDeviceReceived(this, new NetworkClientDisabledEventArgs(device));
            }
        }

		private void SweepBlockReceived(SweepBlock block)
		{
			if (_devices.Contains(block.Id))
			{
				_devices[block.Id].SweepReceived(block.Sweep);
			}
		}

		private void CommandBlockReceived(CommandBlock block)
		{
			switch (block.Command)
			{
				case NetworkBlock.CommandType.Disable:
					if (_devices.Contains(block.Id))
					{
						OnDisableDeviceReceived(_devices[block.Id]);
					}
					break;

				case NetworkBlock.CommandType.Shutdown:
					OnShutdownReceived();
					break;
			}
		}
		#endregion
	}
}
