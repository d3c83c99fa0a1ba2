/*
 * Contract for the store of tracked access points. It offers the full list, overlapping and
 * co-channel lookups by access point or by channel number, lookup of a stored instance matching a
 * given one, a cutoff time with its span, and Reset.
 */
using System;
using System.Collections.Generic;

namespace RalnoVan.WiFi.Interfaces
{
	public interface IAccessPointStore
	{
		DateTime ItsCutoffTime { get; }
		TimeSpan ItsCutoffTimeSpan { get; }
		List<IAccessPoint> GetNetworkDataCollection();
		List<IAccessPoint> GetOverlappingNetworkDataListForAccessPoint(IAccessPoint ap);
		List<IAccessPoint> GetCoChannelNetworkDataListForAccessPoint(IAccessPoint ap);
		List<IAccessPoint> GetOverlappingNetworkDataListForChannel(UInt32 channel);
		List<IAccessPoint> GetCoChannelNetworkDataListForChannel(UInt32 channel);
		IAccessPoint GetAccessPointFromSpecializedCollection(IAccessPoint lookUpAccessPoint);
		void Reset();
	}
}
