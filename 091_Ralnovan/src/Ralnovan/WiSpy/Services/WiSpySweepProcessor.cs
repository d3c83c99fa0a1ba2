using System;
using System.Collections.Concurrent;
using System.Runtime;
using RalnoVan.WiSpy.Extensions;
using RalnoVan.WiSpy.Interfaces;
using RalnoVan.WiSpy.Models;

namespace RalnoVan.WiSpy.Services
{
    // This class processes the raw "sweep" that the dongle sends and creates a sweep data object from it
    // All sweeps are then buffered in blocking collection until dequeued and processed by the calling function
    public class WiSpySweepProcessor
    {
        // Report byte followed by the four byte frequency of the packet
        private const int LegacyHeaderLength = 5;

        // Report byte followed by the two byte point index of the packet
        private const int NormalizedHeaderLength = 3;

        /// <summary>
        /// Bytes of sweep content in each packet; hardware v3 packets gain two prefix bytes, giving
        /// 62.
        /// </summary>
        private const int SweepBufferLength = 60;

        private readonly IDeviceConfig _deviceConfig;
        private readonly BlockingCollection<SweepDataEventArgs> _sweepBlockingCollection;
        private readonly SweepAccumulator _sweepAccumulator;

        private byte[] _sweepBuffer;
        private int _ditherIndex;

        // Constructor must include WiSpyDeviceConfig
        public WiSpySweepProcessor(IDeviceConfig deviceConfig, BlockingCollection<SweepDataEventArgs> sweepBlockingCollection)
        {
            // Throw ArgumentNullException if DeviceConfig is null
            deviceConfig.ThrowIfNull(nameof(deviceConfig));
            sweepBlockingCollection.ThrowIfNull(nameof(sweepBlockingCollection));

            _deviceConfig = deviceConfig;
            _sweepBlockingCollection = sweepBlockingCollection;
            // Holds one whole sweep, one byte per point, and is replaced after every emitted
            // sweep.
            _sweepBuffer = new byte[_deviceConfig.ItsPointsPerSweep];
            _sweepAccumulator = new SweepAccumulator(_deviceConfig);
            _ditherIndex = 0;
        }

        // Processes a raw sweep from the wi-spy dongle by converting it to a sweep report, then repacking it into a sweep data model with timestamp
        public bool ProcessRawSweep(WiSpySweepReport sweepReport)
        {
            // Make sure we dont have any nulls
            sweepReport.ThrowIfUninitialized(nameof(sweepReport));

            // Convert the bytes into a sweep report
            var newSweepReport = NormalizeSweepReport(sweepReport);

            // If the blocking collection is still accepting adds and this packet is the first packet or
            // the next sequential packet in the chain, then try to add the sweep buffer packet into the blocking collection.
            if (_sweepBlockingCollection.IsAddingCompleted || !_sweepAccumulator.IsNext((int)newSweepReport.CurrentPoint))
            {
                // throw away packet and continue
                _sweepAccumulator.Restart();
                return true;
            }

            AccumulatePacket(newSweepReport);

            // if we havent accumulated enough packets to make a full sweep, keep going!
            if (!_sweepAccumulator.IsFull())
            {
                _sweepAccumulator.WaitForNext();
                return true;
            }

            // push it out
            EmitSweepToConsumers();
            // The dither index advances once per complete sweep, and the accumulator restarts only
            // after the emit.
            IncrementDitherIndex();
            _sweepAccumulator.Restart();
            return true;
        }

        // Older hardware reports the frequency of each packet instead of its point index, so convert it
        private WiSpySweepReport NormalizeSweepReport(WiSpySweepReport wiSpySweepReport)
        {
            // Hardware v3 and later already carry the point index, so the report passes through
            // unchanged.
            if (_deviceConfig.ItsHardwareVType >= Enums.HardwareVType.V3)
            {
                return wiSpySweepReport;
            }

            byte[] wiSpySweepReportByteArray = wiSpySweepReport.ToByteArray();

            // Bytes 1-4 hold the frequency in little-endian order, after the report byte at 0.
            uint usbReportPacketFrequency = wiSpySweepReportByteArray[1]
                + ((uint)wiSpySweepReportByteArray[2] << 8)
                + ((uint)wiSpySweepReportByteArray[3] << 16)
                + ((uint)wiSpySweepReportByteArray[4] << 24);

            ushort currentPoint = GetCurrentPoint(usbReportPacketFrequency);

            // Rebuilt in the normalized layout with the index in bytes 1-2; byte 0 stays zero.
            byte[] parsedWiSpySweepReportArray = new byte[Models.WiSpySweepReport.ItsByteSize];

            parsedWiSpySweepReportArray[1] = (byte)(currentPoint & 0xFF);
            parsedWiSpySweepReportArray[2] = (byte)((currentPoint >> 8) & 0xFF);

            // The payload moves from offset 5 to offset 3, and only ItsByteSize - 5 bytes are
            // copied, so the final two bytes stay zero.
            Array.Copy(wiSpySweepReportByteArray, LegacyHeaderLength, parsedWiSpySweepReportArray, NormalizedHeaderLength, Models.WiSpySweepReport.ItsByteSize - LegacyHeaderLength);

            return parsedWiSpySweepReportArray.ToStruct<WiSpySweepReport>();
        }

        // Get the index of the point that we're on in the sweep sequence
        // This was based upon a few DSP things that we ultimately were able to reduce down to this equation
        private ushort GetCurrentPoint(uint usbReportPacketIndex)
        {
            // Works in kHz: the start comes from ItsStartFreqKhz and the Hz step is divided by
            // 1000.
            var startFrequencyKhz = _deviceConfig.ItsStartFreqKhz;
            var pointWidthKhz = (float)_deviceConfig.ItsStepSizeHz / 1000f;

            // Example: start 2,400,000 and step 500,000 Hz (500 per point), so a reported
            // 2,402,000 gives 2000 / 500 = point 4; rounding absorbs small offsets.
            var currentPoint = (((float)usbReportPacketIndex - startFrequencyKhz) / pointWidthKhz);

            return (ushort)Math.Round(currentPoint);
        }

        private unsafe void AccumulatePacket(WiSpySweepReport sweepReport)
        {
            // Copy the now potentially reordered WiSpySweepReport into the sweep buffer
            byte[] tempSweepBuffer = ExtractBytesFromUnsafeByteArray(sweepReport.SweepBuffer, (uint)SweepBufferLength);
            int segmentLength = _sweepAccumulator.CurrentWindowLength();

            switch (_deviceConfig.ItsHardwareVType)
            {
                // Prefix the sweep content with the dither index and tag of this packet
                case Enums.HardwareVType.V3:
                    byte[] temp = new byte[SweepBufferLength + 2];

                    temp[0] = sweepReport.CurrentDither;
                    temp[1] = sweepReport.CurrentTag;
                    Array.Copy(tempSweepBuffer, 0, temp, 2, SweepBufferLength);
                    tempSweepBuffer = temp;

                    break;
                default:
                    break;
            }

            // segmentLength must not exceed the source (60, or 62 on v3) nor the room left in
            // _sweepBuffer after NextWindow(), otherwise Array.Copy throws ArgumentException.
            Array.Copy(tempSweepBuffer, 0, _sweepBuffer, _sweepAccumulator.NextWindow(), segmentLength);
        }

        private void EmitSweepToConsumers()
        {
            // Repack the sweep buffer into a sweep data model including the current timestamp
            // and the device that produced this sweep
            var sweepData = new SweepData(_sweepBuffer, _deviceConfig.ItsDeviceIdentifier);

            // Create a new sweep buffer for the next sweep
            _sweepBuffer = new byte[_deviceConfig.ItsPointsPerSweep];

            // Try to add the sweep data into our blocking collection
            if (!_sweepBlockingCollection.IsAddingCompleted)
            {
                // TryAdd without a timeout returns false at once if a bounded collection is full,
                // and the sweep is then lost.
                _sweepBlockingCollection.TryAdd(new SweepDataEventArgs(sweepData, _deviceConfig));
            }
        }

        // Sets the dither index to the initial index value
        public void ResetDitherIndex()
        {
            _ditherIndex = 0;
        }

        // Increments the dither index up to the Dither Step Count
        private void IncrementDitherIndex()
        {
            // Cycles through 0..ItsDitherSteps-1, so with 4 steps it goes 0,1,2,3,0; a step count
            // of zero throws DivideByZeroException.
            _ditherIndex = (_ditherIndex + 1) % _deviceConfig.ItsDitherSteps;
        }

        // Initializes a new scanner with the entirety of the sweep content (removing leading length)
        // Code contract wants an non nullable pointer, so we cant just pass in a byte[].
        // Note: Defined here so that generic extension can use it.
        private static unsafe byte[] ExtractBytesFromUnsafeByteArray(byte* byteAddress, uint length)
        {
            // Reads exactly length bytes from the pointer, so the source must be at least that
            // long.
            byte[] bytes = new byte[(int)length];

            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = byteAddress[i];
            }

            return bytes;
        }
    }
}
