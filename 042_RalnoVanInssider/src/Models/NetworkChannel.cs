/*
 * Holds one channel's fixed number and frequency range, set once through the constructor,
 * alongside signal and network data that callers assign afterwards. The number and the three
 * frequencies have private setters, so they cannot change after construction. The width is
 * computed from the range on every read rather than stored. Both max dBm values are nullable, so
 * an unset value stays distinct from any reading, including zero.
 */
using System.Collections.Generic;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Enums;
using RalnoVan.Infrastructure.Utilities;
using RalnoVan.Infrastructure.ViewModels;

namespace RalnoVan.Inssider.Models
{
    public partial class NetworkChannel : NotificationObject
    {
        #region Ivars

        private float? _ItsMaxDbm, _ItsMaxOverlappingDbm;

        IList<IAccessPoint> _OnChannelNetworks, _itsOverlappingNetworks;

        float _utilization, _maxFreqMhz,
        _minFreqMhz, _CenterFreqMhz;

        string _nonErpPresentString;

        uint _channelNumber;

        #endregion

        /// <summary>
        /// A channel of the band, with the number and frequencies its channel table gives it; the
        /// channel data provider adds its networks and signals.
        /// </summary>
        public NetworkChannel(uint channelNumber, float centerFreqMhz, float minFreqMhz, float maxFreqMhz)
        {
            // The arguments come in center, min, max order, so a call that swaps min and max gives
            // a wrong ItsChannelWidthMhz.
            ItsChannelNumber = channelNumber;
            ItsCenterFreqMhz = centerFreqMhz;
            ItsMinFreqMhz = minFreqMhz;
            ItsMaxFreqMhz = maxFreqMhz;
        }

        public float ItsCenterFreqMhz
        {
            get; private set;
        }

        public uint ItsChannelNumber
        {
            get; private set;
        }

        /// <summary>
        /// Derived on every read from the channel's lowest and highest frequencies.
        /// </summary>
        public float ItsChannelWidthMhz

        {
            get
            {
                // Example: min 2401 and max 2423 give 22; if max is below min, the result is
                // negative.
                return ItsMaxFreqMhz - ItsMinFreqMhz;
            }
        }

        public float? ItsMaxDbm
        {
            get; set;
        }

        public float ItsMaxFreqMhz
        {
            get; private set;
        }

        public float? ItsMaxOverlappingDbm
        {
            get; set;
        }

        public float ItsMinFreqMhz
        {
            get; private set;
        }

        /// <summary>
        /// Null until a caller assigns a list, because auto-properties start out null.
        /// </summary>
        public IList<IAccessPoint> ItsOnChannelNetworks
        {
            get; set;
        }

        public IList<IAccessPoint> ItsOverlappingNetworks
        {
            get; set;
        }

        public float ItsUtilization
        {
            get; set;
        }
        public string ItsNonErpPresentString { get; set; }
    }
}
