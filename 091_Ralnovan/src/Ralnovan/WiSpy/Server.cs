namespace Ralnovan.WiSpy
{
    using Ralnovan.Core.IO;
    using RalnoVan.Utils;
    using System;
    using System.Collections.Generic;
    using System.Net.Sockets;

    /// <summary>
    /// Serves one connected TCP client: forwards device list changes and live sweeps, and acts on
    /// enable, disable and scan commands from that client.
    /// </summary>
    public class Server : NetworkConnection
    {
        // Methods
        public Server(TcpClient client) : base(client)
        {
            // Subscribes to the shared device manager, so every registration change is pushed to
            // this client as a fresh device list.
            DeviceManager instance = Singleton<DeviceManager>.Instance;
            instance.DeviceRegistered += new EventHandler<DeviceEventArgs>(DeviceRegistered);
            instance.DeviceUnregistered += new EventHandler<DeviceEventArgs>(DeviceUnregistered);
        }

        public void Close()
        {
            // Tells the remote side this server is going away; the command carries no device id.
            SendFrame(NetworkMessageFactory.BuildFrame(BuildCommandBlock(NetworkBlock.CommandType.Shutdown)));
            DeviceManager instance = Singleton<DeviceManager>.Instance;
            instance.DeviceRegistered -= new EventHandler<DeviceEventArgs>(DeviceRegistered);
            instance.DeviceUnregistered -= new EventHandler<DeviceEventArgs>(DeviceUnregistered);
            foreach (Device device in instance.Devices)
            {
                device.SweepRead -= new EventHandler<SweepEventArgs>(SweepReadHandler);
            }
        }

        private void DeviceRegistered(object sender, DeviceEventArgs e)
        {
            SendDeviceInfo();
        }

        /// <summary>
        /// A Disable for the removed device goes out before the new list, so the client stops using
        /// it first.
        /// </summary>
        private void DeviceUnregistered(object sender, DeviceEventArgs e)
        {
            if (e.Device != null)
            {
                SendFrame(NetworkMessageFactory.BuildFrame(BuildCommandBlock(e.Device.NetId, NetworkBlock.CommandType.Disable)));
            }
            SendDeviceInfo();
        }

        /// <summary>
        /// Hooks the sweep handler before opening, so the first sweep after Open is not missed.
        /// Unknown ids are ignored.
        /// </summary>
        private void EnableDevice(uint netId)
        {
            Device device = GetDevice(netId);
            if (device != null)
            {
                device.SweepRead += new EventHandler<SweepEventArgs>(SweepReadHandler);
                device.Open();
                Console.WriteLine("Enabled device {0}", device.Description);
            }
        }

        /// <summary>
        /// Detaches the handler before closing, so no sweep is forwarded for a device that is being
        /// shut down.
        /// </summary>
        private void DisableDevice(uint netId)
        {
            Device device = GetDevice(netId);
            if (device != null)
            {
                device.SweepRead -= new EventHandler<SweepEventArgs>(SweepReadHandler);
                device.Close();
                Console.WriteLine("Disabled device {0}", device.Description);
            }
        }

        /// <summary>
        /// Start arrives in kHz and is turned into Hz; the stop follows from the point count.
        /// Example: start 2400000 kHz, resolution 500000 Hz and 11 points give a stop of 2.4e9 +
        /// 500000 * 10 = 2.405e9 Hz. Hardware versions not listed leave the device unchanged.
        /// </summary>
        private void ConfigureDevice(uint netId, float startFreqKhz, float freqResHs, uint numPts, uint filterBwHz)
        {
            ISweepSettings setting = null;
            Device device = GetDevice(netId);
            if (device != null)
            {
                switch (device.Version)
                {
                    case HardwareVersion.WiSpy24x:
                        setting = new SweepSettings24x();
                        break;

                    case HardwareVersion.WiSpy24i:
                        setting = new SweepSettings(new Capabilities24i());
                        break;

                    case HardwareVersion.WiSpyDBx:
                        setting = new SweepSettings(new CapabilitiesDbx());
                        break;

                    case HardwareVersion.WiSpy900x:
                        setting = new SweepSettings(new Capabilities900x());
                        break;
                }
                if (setting != null)
                {
                    setting.StartFrequency = startFreqKhz * 1000f;
                    setting.FreqResolution = freqResHs;
                    // numPts is unsigned, so a count of 0 wraps (numPts - 1) to a huge value
                    // rather than going negative.
                    setting.StopFrequency = setting.StartFrequency + setting.FreqResolution * (numPts - 1);
                    // The incoming value is used as the filter bandwidth index; the setter throws
                    // if it is past the end of the model's bandwidth table.
                    setting.FilterBandwidthIndex = filterBwHz;
                    setting.NumberOfReads = 8;
                    device.SweepSettings = setting;
                    Console.WriteLine("Configured Device {0}", device.Description);
                }
            }
        }

        private Device GetDevice(uint netId)
        {
            DeviceManager instance = Singleton<DeviceManager>.Instance;
            return instance.FindDevice(delegate (Device device) {
                return device.NetId.Equals(netId);
            });
        }

        /// <summary>
        /// Sends every known device in one frame, followed by a closing block.
        /// </summary>
        public void SendDeviceInfo()
        {
            DeviceManager instance = Singleton<DeviceManager>.Instance;
            List<NetworkBlock> blocks = new List<NetworkBlock>(instance.Devices.Count);
            foreach (Device device in instance.Devices)
            {
                // Start goes from Hz to kHz and is truncated, so 2.4005e9 Hz is sent as 2400500
                // kHz.
                blocks.Add(new DeviceBlock { Id = device.NetId, Version = device.Version, StartFreqKhz = (uint)(device.SweepSettings.StartFrequency / 1000f), FreqResHz = (uint)device.SweepSettings.FreqResolution, NumFreqPts = device.SweepSettings.NumberOfPoints, AmplitudeOffset = device.AmplitudeOffset, AmplitudeResolution = device.AmplitudeResolution, Flag = NetworkBlock.Flags.Configurable, MaxRssi = 0x109, Name = device.Description } as NetworkBlock);
            }
            // A block with Version 255 and no other fields marks the end of the list.
            blocks.Add(new DeviceBlock { Version = (HardwareVersion)255 });
            SendFrame(NetworkMessageFactory.BuildFrame(blocks));
            Console.WriteLine("Sent device info");
        }

        private void SweepReadHandler(object sender, SweepEventArgs e)
        {
            Device device = sender as Device;
            if (device != null)
            {
                SweepBlock block = new SweepBlock(device.NetId, e.Data);
                SendFrame(NetworkMessageFactory.BuildFrame(block));
            }
        }

        /// <summary>
        /// Message blocks are accepted and ignored; any other block type is dropped.
        /// </summary>
        protected override void ProcessBlock(INetworkBlock block)
        {
            switch (block.Type)
            {
                case NetworkBlock.BlockType.Command:
                    ProcessCommand(block as CommandBlock);
                    break;

                case NetworkBlock.BlockType.Message:
                    break;
            }
        }

        private void ProcessCommand(CommandBlock block)
        {
            switch (block.Command)
            {
                case NetworkBlock.CommandType.Enable:
                    EnableDevice(block.Id);
                    break;

                case NetworkBlock.CommandType.Disable:
                    DisableDevice(block.Id);
                    break;

                case NetworkBlock.CommandType.SetScan:
                    ConfigureDevice(block.Id, block.StartFreqKhz, block.FreqResHz, block.NumFreqPts, block.FilterBwHz);
                    break;

                // Shutdown from the client is accepted but takes no action here.
                case NetworkBlock.CommandType.Shutdown:
                    break;
            }
        }

        private CommandBlock BuildCommandBlock(uint Id, NetworkBlock.CommandType command)
        {
            return new CommandBlock {
                Id = Id,
                Command = command
            };
        }

        private CommandBlock BuildCommandBlock(NetworkBlock.CommandType command)
        {
            return new CommandBlock { Command = command };
        }
    }
}
