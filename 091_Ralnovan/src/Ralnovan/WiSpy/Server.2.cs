/*
 * Serves one connected network client. On construction it subscribes to the shared DeviceManager's
 * register and unregister events, and answers each one by sending a fresh list of DeviceBlocks.
 * Incoming command blocks enable, disable or reconfigure devices looked up by NetId. While a
 * device is enabled, its SweepRead events are forwarded to the client as SweepBlocks. Close must
 * be called to detach these handlers from the long-lived singleton and to send the Shutdown
 * command.
 */
using System;
using System.Net.Sockets;
using System.Collections.Generic;
using Ralnovan.WiSpy;

using RalnoVan.Core.IO;
using RalnoVan.Utils;
using RalnoVan.WiSpy.Devices;

namespace RalnoVan.WiSpy {
    /// <summary>
    /// WiServer specific network connection.
    /// </summary>
    public class Server : NetworkConnection {
        /// <summary>
        /// Create Server given a TCP/IP client connection.
        /// </summary>
        /// <param name="client">Connected network client.</param>
        public Server(TcpClient client) : base(client) {
            // Set up device event handlers
            DeviceManager dm = Singleton<DeviceManager>.Instance;
            dm.DeviceRegistered += new EventHandler<DeviceEventArgs>(DeviceRegistered);
            dm.DeviceUnregistered += new EventHandler<DeviceEventArgs>(DeviceUnregistered);
        }

        public void Close() {
            DeviceManager dm = Singleton<DeviceManager>.Instance;
            dm.DeviceRegistered -= new EventHandler<DeviceEventArgs>(DeviceRegistered);
            dm.DeviceUnregistered -= new EventHandler<DeviceEventArgs>(DeviceUnregistered);
            // Detaches from every device, including ones never enabled here; removing a handler
            // that was never added does nothing.
            foreach (Device device in dm.Devices)
                device.SweepRead -= new EventHandler<SweepEventArgs>(SweepReadHandler);
            SendFrame(NetworkMessageFactory.BuildFrame(BuildCommandBlock(NetworkBlock.CommandType.Shutdown)));
        }

        //  Device event listeners
        private void DeviceRegistered(object sender, DeviceEventArgs e) {
            SendDeviceInfo();
        }

        private void DeviceUnregistered(object sender, DeviceEventArgs e) {
            // A Disable command for the departing device is sent before the updated list. No
            // command is sent when the event carries only a path.
            if (e.Device != null)
                SendFrame(NetworkMessageFactory.BuildFrame(BuildCommandBlock(e.Device.NetId, NetworkBlock.CommandType.Disable)));
            SendDeviceInfo();
        }

        /// <summary>
        /// Sends the clients data about currently attached devices and their properties.
        /// </summary>
        public void SendDeviceInfo() {
            DeviceBlock block;
            DeviceManager dm = Singleton<DeviceManager>.Instance;
            List<NetworkBlock> blocks = new List<NetworkBlock>(dm.Devices.Count);

            foreach (Device device in dm.Devices) {
                block = new DeviceBlock();
                block.Id = device.NetId;
                block.Version = device.Version;
                block.StartFreqKhz = (uint) (device.SweepSettings.StartFrequency/1000);
                block.FreqResHz = (uint) device.SweepSettings.FreqResolution;
                block.NumFreqPts = device.SweepSettings.NumberOfPoints;
                block.AmplitudeOffset = device.AmplitudeOffset;
                block.AmplitudeResolution = device.AmplitudeResolution;
                block.Flag = NetworkBlock.Flags.Configurable;
                block.MaxRssi = 265;
                block.Name = device.Description;

                blocks.Add(block);
            }
            // After the device blocks comes one default DeviceBlock whose Version is cast from
            // 0xFF. An empty manager sends only this block.
            block = new DeviceBlock();
            block.Version = (HardwareVersion) 0xFF;
            blocks.Add(block);

            SendFrame(NetworkMessageFactory.BuildFrame(blocks));
            Console.WriteLine("Sent device info");
        }
        protected override void ProcessBlock(INetworkBlock block) {
            switch (block.Type) {
                // Only command blocks are acted on; message blocks and every other type are
                // ignored.
                case NetworkBlock.BlockType.Command: ProcessCommand((CommandBlock) block); break;
                case NetworkBlock.BlockType.Message: break;
                default:
                    return;
            }
        }

        private void ProcessCommand(CommandBlock block) {
            switch (block.Command) {
                case NetworkBlock.CommandType.Enable: EnableDevice(block.Id); break;
                case NetworkBlock.CommandType.Disable: DisableDevice(block.Id); break;
                case NetworkBlock.CommandType.SetScan: ConfigureDevice(block.Id, block.StartFreqKhz, block.FreqResHz, block.NumFreqPts, block.FilterBwHz); break;
                // Lock, Unlock and Shutdown are accepted but do nothing.
                case NetworkBlock.CommandType.Lock:
                case NetworkBlock.CommandType.Unlock:
                case NetworkBlock.CommandType.Shutdown: break;
                default: return;
            }
        }

        private void EnableDevice(uint netId) {
            Device d = GetDevice(netId);
            if (d != null) {
                // The handler is attached before Open so the first sweeps are forwarded. Each
                // Enable adds another subscription, so two Enables without a Disable send every
                // sweep twice.
                d.SweepRead += new EventHandler<SweepEventArgs>(SweepReadHandler);
                d.Open();
                Console.WriteLine("Enabled device {0}",d.Description);
            }
        }

        private void DisableDevice(uint netId) {
            // Unknown NetIds are ignored, here and in EnableDevice and ConfigureDevice.
            Device d = GetDevice(netId);
            if (d != null) {
                d.SweepRead -= new EventHandler<SweepEventArgs>(SweepReadHandler);
                d.Close();
                Console.WriteLine("Disabled device {0}",d.Description);
            }
        }

        private void ConfigureDevice(uint netId, float startFreqKhz, float freqResHs, uint numPts, uint filterBwHz) {
            ISweepSettings ss = null;
            Device d = GetDevice(netId);
            if (d != null) {
            // The settings type follows the hardware version. Any other version leaves ss null,
            // and the command is then ignored.
            switch (d.Version) {
                    case HardwareVersion.WiSpy24x: ss = new SweepSettings24x(); break;
                    case HardwareVersion.WiSpy24i: ss = new SweepSettings(new Capabilities24i()); break;
                    case HardwareVersion.WiSpyDBx: ss = new SweepSettings(new CapabilitiesDbx()); break;
                    case HardwareVersion.WiSpy900x: ss = new SweepSettings(new Capabilities900x()); break;
                }

                if (ss != null) {
                    // Order matters: set the start first, then the resolution, then the stop,
                    // because the stop is derived from the other two. For example, start 2400000
                    // kHz, resolution 500000 Hz and 3 points give a stop of 2400000000 + 2 ×
                    // 500000 = 2401000000 Hz. A numPts of zero wraps numPts - 1 to uint.MaxValue.
                    ss.StartFrequency = startFreqKhz * 1000;
                    ss.FreqResolution = freqResHs;
                    ss.StopFrequency = ss.StartFrequency + (ss.FreqResolution * (numPts - 1));
                    // filterBwHz is used directly as an index into the bandwidth table.
                    // SweepSettings24x throws IndexOutOfRangeException when the index is past the
                    // end of the table.
                    ss.FilterBandwidthIndex = filterBwHz;
                    ss.NumberOfReads = 8;
                    // For a WiSpy24x, assigning settings only stores them; they reach the hardware
                    // on the device's next Open.
                    d.SweepSettings = ss;
                    Console.WriteLine("Configured Device {0}", d.Description);
                }
            }
        }

        private Device GetDevice(uint netId) {
            DeviceManager dm = Singleton<DeviceManager>.Instance;
            // Returns the first device whose NetId matches; callers treat null as not found.
            Device d = dm.FindDevice(delegate(Device device) { return device.NetId.Equals(netId);});
            return d;
        }

        private void SweepReadHandler(object sender, SweepEventArgs e) {
            Device dev = sender as Device;
            if (dev != null) {
                SweepBlock block = new SweepBlock(dev.NetId, e.Data);
                SendFrame(NetworkMessageFactory.BuildFrame(block));
            }
        }

        private CommandBlock BuildCommandBlock(uint Id, NetworkBlock.CommandType command) {
            return new CommandBlock() {Id = Id, Command = command};
        }
        private CommandBlock BuildCommandBlock(NetworkBlock.CommandType command) {
            // Id is left at its default value, as used for the Shutdown command.
            return new CommandBlock() {Command = command};
        }
    }
}
