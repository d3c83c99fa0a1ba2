using System;
using System.Collections.Generic;
using RalnoVan.Tonic.Common.Events;
using RalnoVan.Tonic.Common.Models;
using RalnoVan.WiSpy.Enums;
using RalnoVan.WiSpy.Interfaces;

namespace RalnoVan.Tonic.Common.Interfaces
{
    /// <summary>
    /// The names the 066 waterfall (WaterfallController, WaterfallLineCollection) reads sweep
    /// sessions, sweeps and their events by, over the members the Tonic model holds. The lookup
    /// tables and the noise floor are those of a TonicSweepDeviceSessionInfo; another session has
    /// none (empty tables, floor 0).
    /// </summary>
    public static class SessionInfoNames
    {
        extension(ISessionInfo session)
        {
            public bool IsLive => session.ItsLiveFlag;
            public uint ChannelBand => session.ItsChannelBand;
            public HardwareVersion DeviceVersion => session.ItsHardwareVersion;
            public int ItsDeviceModelReadingsPerSweep => session.ItsReadingsPerSweep;
            public float ItsBaseFrequencyInKiloHertz => session.ItsStartingFrequencyKhz;
            public float ItsWidthFrequencyInHertz => session.ItsStepSizeHz;
            public float[] RssiToAmplitude => (session as TonicSweepDeviceSessionInfo)?.ItsRssiToAmpLookupTable ?? new float[0];
            public int ExpectedNoiseFloorRssi => (session as TonicSweepDeviceSessionInfo)?.ItsExpectedNoiseFloorRssi ?? 0;

            /// <summary>
            /// Power of each reading value, ascending (the table the waterfall averages in).
            /// </summary>
            public double[] GetSweepYAxis() => (session as TonicSweepDeviceSessionInfo)?.ItsRssiToPowerLookupTable ?? new double[0];

            /// <summary>
            /// The same recorded session: the same object, or the same id on the same band.
            /// </summary>
            public bool SessionIsIdentical(ISessionInfo other) =>
                ReferenceEquals(session, other) || (other != null && other.ItsId == session.ItsId && other.ItsChannelBand == session.ItsChannelBand);
        }

        extension(IDeviceConfig config)
        {
            public float ItsBaseFrequencyInKiloHertz => config.ItsStartFreqKhz;
            public uint ItsWidthFrequencyInHertz => config.ItsStepSizeHz;
        }

        extension(SweepDataElement sweep)
        {
            public int itsNumberOfItemsInThisSweep => sweep.ItsPayloadCount;
            public DateTime ItsEndTimestamp => sweep.ItsTimestamp;
            public int DataReading(int index) => sweep[index];
        }

        extension<T>(SweepDataAlteredEventArgs<T> args)
        {
            public ISessionInfo ItsModel => args.ItsSessionInfo;
            public List<T> ItsSweepDataElement => args.ItsAddedData;
        }

        /// <summary>
        /// The session's sweeps from start to end.
        /// </summary>
        public static IEnumerable<SweepDataElement> GetSessionSweepDataForTimeFrame(this IWsxDataModel dataModel, ISessionInfo session, DateTime start, DateTime end)
        {
            return dataModel.GetSweepDataForSession(session, start, end);
        }
    }
}
