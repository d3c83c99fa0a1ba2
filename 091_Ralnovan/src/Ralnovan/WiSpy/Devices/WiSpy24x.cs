/*
 * Drives a USB Wi-Spy 2.4x over HID. Open opens the handle, pushes the current sweep settings as a
 * feature report with retries, then starts a background thread. That thread reads 64-byte packets,
 * stitches their amplitude runs into one sweep of NumberOfPoints bytes, and raises each complete
 * sweep through OnSweepRead. Close signals the ManualResetEvent that the loop polls, waits for the
 * thread, then closes the handle.
 */
using System;
using System.Threading;
using System.IO;
using Ralnovan.WiSpy;

using RalnoVan.Core.IO;
using RalnoVan.WiSpy;

namespace RalnoVan.WiSpy.Devices {
    public class WiSpy24x : RalnoVan.WiSpy.UsbDevice {
        /// <summary>
        /// These values are the report id bytes written into packet[0] and settings[0]: Default 0,
        /// Command 1, Settings 2, Register 3, DataPacket 4.
        /// </summary>
        private enum ReportIds : byte {
            Default, Command, Settings, Register, DataPacket
        }

        #region Variables
        /// <summary>
        /// Shared by all instances and incremented in each constructor, so descriptions are
        /// numbered 1, 2, 3 in creation order.
        /// </summary>
        private static int _instanceNumber = 0;

        private Thread _dataThread;
        private ManualResetEvent _closeEvent;
        private WaitHandle[] _events;

        private SweepSettings24x _sweepSettings;
        private IDeviceCapabilities _capabilities;
        private Windows.Hid.HIDP_CAPS _hidCapabilities;
        #endregion

        #region Properties
        public override FileType Type {
            get { return FileType.Multisweep; }
        }

        public override HardwareVersion Version {
            get { return _capabilities.Version; }
        }

        public override ISweepSettings SweepSettings { 
            get { return _sweepSettings; }
            set {
                SweepSettings24x temp = value as SweepSettings24x;
                // Any other ISweepSettings type is rejected, because SetConfiguration needs the
                // 24x report layout.
                if (temp == null) throw new ApplicationException("Invalid settings type for device.");
                _sweepSettings = temp;
            }
        }

        public override IDeviceCapabilities Capabilities {
            get { return _capabilities; }
        }

        public override float AmplitudeOffset{
            get { return -134; }
        }

        public override float AmplitudeResolution{
            get { return 0.5f; }
        }

        public override int MaxRssi {
            get { return 256; }         
        }
        #endregion

        public WiSpy24x(string name) : base(name) {
            Description = string.Format("Wi-Spy 2.4x [{0}]", ++_instanceNumber);
            _capabilities = new Capabilities24x();
            _closeEvent = new ManualResetEvent(false);
            _events = new WaitHandle[] { _closeEvent };
        }

        /// <summary>
        /// Opens a WiSpy device for use.
        /// </summary>
        public override void Open() {
            base.Open();
            int count = 0;
            // The first attempt is made here and the loop below retries up to five more times, 250
            // ms apart, so there are at most six attempts. Throws NullReferenceException if
            // SweepSettings was never assigned.
            bool success = SetConfiguration(_sweepSettings);

            // After opening the device - set a couple things up 
             while (count++ < 5 && !success) {
                Thread.Sleep(250);
                success = SetConfiguration(_sweepSettings);
            }

            if (success) {
                // Clears any earlier Close signal; otherwise a reopened device's read loop would
                // exit at once.
                _closeEvent.Reset();
                _dataThread = new Thread(ReadData);
                _dataThread.IsBackground = true; // Don't hold up app on exit
                _dataThread.Priority = ThreadPriority.Highest;
                _dataThread.Start();
            } else {
                throw new ApplicationException("Unable to initialize device.");
            }

            _hidCapabilities = GetDeviceCapabilities(Handle);
        }

        public override void Close() {
            // Signalling first lets the read loop stop at its next WaitAny check. A thread still
            // blocked inside Read gets 2 s to return before Abort is called.
            _closeEvent.Set();

            if (_dataThread != null) {
                if (!_dataThread.Join(2000)) {
                    _dataThread.Abort();
                }
                _dataThread = null;
            }

            base.Close();
        }

        //  Read packets from hardware
        private void ReadData() {
            byte[] packet = new byte[64];
            // The start frequency in kHz, the step in Hz and the point count are captured once, so
            // settings changed while the thread runs do not affect this loop.
            uint startFreq = (uint) Math.Round(_sweepSettings.StartFrequency / 1000);
            uint nextFreq = startFreq;
            uint bandwidth = (uint) Math.Round(_sweepSettings.FreqResolution);
            int capacity = (int) _sweepSettings.NumberOfPoints;
            byte[] amplitudes = new byte[capacity];
            int ptr = 0;

            FileStream readStream = new FileStream(Handle, FileAccess.ReadWrite, 1024, true);
            // WaitAny with a 10 ms timeout returns WaitTimeout while _closeEvent is unset, so the
            // loop runs until Close signals it.
            while (WaitHandle.WaitAny(_events,10,false) == WaitHandle.WaitTimeout) {

                // Byte 0 is reset to the Command report id before every read.
                packet[0] = (byte) ReportIds.Command;

                int bytesRead;

                // Try reading bytes from from file device,
                try {
                    bytesRead = readStream.Read(packet, 0, packet.Length);
                } catch {
                    // Any read exception, such as one raised when the device is unplugged, ends
                    // the thread.
                    break; // Device Gone, shut down reading
                }

                if (bytesRead > 0) {
                    // Bytes 1-4 hold the packet's frequency in little-endian order. It is compared
                    // with nextFreq in kHz, so packets must arrive in step order starting from the
                    // sweep start.
                    uint frequency = GetFrequency(packet);

                    // Check that this packet is what we're expecting
                    if (frequency == nextFreq) {
                        // get amplitude bytes for this packet
                        byte numAmps = packet[8];
                        // Byte 8 counts the amplitude bytes that start at byte 9. A short packet,
                        // or a count larger than the bytes actually read, discards the partial
                        // sweep.
                        if (bytesRead < 9 || numAmps > bytesRead - 9) {
                            nextFreq = startFreq;
                            ptr = 0;
                            continue;
                        }
                        // The copy is clamped to the space left in the array, but ptr still
                        // advances by the full count, so an overlong final packet still completes
                        // the sweep.
                        int copyCount = Math.Min((int) numAmps, capacity - ptr);
                        Buffer.BlockCopy(packet, 9, amplitudes, ptr, copyCount);
                        ptr += numAmps;

                        if (ptr >= capacity) {
                            // A fresh array follows each raised sweep, so handlers can keep the
                            // one they receive.
                            OnSweepRead(new SweepData(amplitudes));
                            ptr = 0;
                            amplitudes = new byte[capacity];
                            nextFreq = startFreq;
                            continue;
                        }
                        // Next expected frequency in kHz. For example, frequency 2400000 with 6
                        // amplitudes and a 500000 Hz step gives 2400000 + 6 × 500 = 2403000.
                        nextFreq = (uint) (frequency + numAmps * (bandwidth/1000f));
                    } else {
                        nextFreq = startFreq;
                        ptr = 0;
                    }
                } else {
                    nextFreq = startFreq;
                    ptr = 0;
                }
            }
            Console.WriteLine("WiSpy24x - Data thread terminating");
        }

        private bool SetConfiguration(SweepSettings24x sweepSettings) {
            bool success = false;
            byte[] settings = sweepSettings.Bytes;

            // Check that setting buffer exists and is of correct length
            if (settings != null && settings.Length == 17) {
                // Bytes returns a copy, so writing the Settings report id into byte 0 leaves the
                // stored settings unchanged. The instance is kept only if the device accepts the
                // report.
                settings[0] = (byte) ReportIds.Settings;
                success = SetFeature(ref settings);
                if (success) _sweepSettings = sweepSettings;
            }

            return success;
        }

        private uint GetFrequency(byte[] packet) {
            // Bytes 1-4 are read as a little-endian 32-bit value, and GetResolution reads bytes
            // 5-7 the same way as a 24-bit value.
            return (uint) (packet[1] | packet[2] << 8 | packet[3] << 16 | packet[4] << 24);
        }

        private uint GetResolution(byte[] packet) {
            return (uint) (packet[5] | packet[6] << 8 | packet[7] << 16);
        }

        private byte[] CreateSettings() {
            int idx = 0;
            // Fills a 17-byte report with fixed values, placing each byte at the same offset that
            // SettingsBuffer in SweepSettings24x uses for that field.
            byte[] settings = new byte[17];

            settings[idx++] = 0x02;     // Report Id
            uint freq24 = 5825272;
            settings[idx++] = (byte)((freq24 & 0x0000ff));      // Freq least significant byte
            settings[idx++] = (byte)((freq24 & 0x00ff00) >> 8); // Freq most significant byte
            settings[idx++] = (byte)((freq24 & 0xff0000) >> 16);// Freq most significant byte
            settings[idx++] = 0x8E;     // FreqStepSize MSByte      - 250 kHz
            settings[idx++] = 3;        // FreqStepSize LSBByte
            settings[idx++] = 5;        // FilterBandwidth          - 150 kHz
            settings[idx++] = 1;        // Num averages             - 
            settings[idx++] = 0xFF;     // Last Frequency Step
            settings[idx++] = 6;        // Number of Reads
            uint intFreq24 = 2399938;       // Starting Freq in KHz
            settings[idx++] = (byte) ((intFreq24 &       0x0000ff)); // Freq least significant byte
            settings[idx++] = (byte) ((intFreq24 &     0x00ff00) >> 8);    // Freq most significant byte
            settings[idx++] = (byte) ((intFreq24 &   0xff0000) >> 16);   // Freq most significant byte
            settings[idx++] = (byte) ((intFreq24 & 0xff000000) >> 24);   // Freq most significant byte
            uint intFreqStep24 = 327942;    // Freq Step KHz
            settings[idx++] = (byte) ((intFreqStep24 &       0x0000ff)); // Freq least significant byte               
            settings[idx++] = (byte) ((intFreqStep24 &     0x00ff00) >> 8);    
            settings[idx++] = (byte) ((intFreqStep24 &   0xff0000) >> 16);

            return settings;
        }
    }
}
