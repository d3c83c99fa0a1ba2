/*
 * Holds the data for one channel: its number and frequency span, the access points on the channel
 * or overlapping it, the strongest signal level of each group, and a utilization figure. Signal
 * maxima, both lists and utilization are assigned from outside and stored through the base class's
 * SetProperty, while number and frequencies have no public setter.
 */
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.WiFi.Interfaces;
using System;
using System.Collections.Generic;

namespace RalnoVan.Inssider.Office.Models
{
    /// <summary>
    /// NetworkChannel is a Channel Number for which groupings of APs will be displayed in the
    /// Channel Utilization Chart.
    /// </summary>
    public class NetworkChannel : NotificationObject
    {
        /// <summary>
        /// Null until a value is assigned, so a channel with no reading stays distinct from one
        /// with a real level.
        /// </summary>
        private Nullable<Single> itsMaxDbm = null;
        
        public Nullable<Single> ItsMaxDbm 
        {
            get
            {
                return this.itsMaxDbm;
            }
            set
            {
                this.SetProperty(ref this.itsMaxDbm, value);
            }
        }

        /// <summary>
        /// Like ItsMaxDbm, null until assigned, kept separately for networks that overlap this
        /// channel.
        /// </summary>
        private Nullable<Single> itsMaxOverlappingDbm = null;

        public Nullable<Single> ItsMaxOverlappingDbm 
        {
            get
            {
                return this.itsMaxOverlappingDbm;
            }
            set
            {
                this.SetProperty(ref this.itsMaxOverlappingDbm, value);
            }
        }

        /// <summary>
        /// Get-only, so it can be assigned only in a constructor or initializer.
        /// </summary>
        public Single ItsChannelWidthMhz
        {
            get;
        }

        public Single ItsCenterFreqMhz
        {
            get;
            private set;
        }

        public Single ItsMinFreqMhz
        {
            get;
            private set;
        }

        public Single ItsMaxFreqMhz
        {
            get;
            private set;
        }

        public UInt32 ItsChannelNumber
        {
            get;
            private set;
        }

        private IList<IAccessPoint> itsOnChannelNetworks;

        /// <summary>
        /// Only assigning a new list passes through SetProperty; adding items to the current list
        /// does not call this setter.
        /// </summary>
        public IList<IAccessPoint> ItsOnChannelNetworks
        {
            get
            {
                return this.itsOnChannelNetworks;
            }
            set
            {
                this.SetProperty(ref this.itsOnChannelNetworks, value);
            }
        }

        private IList<IAccessPoint> itsOverlappingNetworks;

        public IList<IAccessPoint> ItsOverlappingNetworks
        {
            get
            {
                return this.itsOverlappingNetworks;
            }
            set
            {
                this.SetProperty(ref this.itsOverlappingNetworks, value);
            }
        }

	    private Single itsUtilization;

	    public Single ItsUtilization
	    {
		    get { return itsUtilization; }
		    set { SetProperty(ref itsUtilization, value); }
	    }

    }
}
