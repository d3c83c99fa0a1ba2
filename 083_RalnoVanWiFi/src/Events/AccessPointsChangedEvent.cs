using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Interfaces;
using System;
using System.Collections.Generic;

namespace RalnoVan.WiFi.Events
{
	/// <summary>
	/// Event type whose payload lists the access points that appeared and disappeared.
	/// </summary>
	public class AccessPointsChangedEvent : BaseEvent<AccessPointsChangedEventArgs>
	{
		public AccessPointsChangedEvent() : base() { }
	}

	/// <summary>
	/// Event args for the AccessPointsChangedEvent
	/// </summary>
	public class AccessPointsChangedEventArgs : System.EventArgs
	{
		/// <summary>
		/// Gets the access points that have been added.
		/// </summary>
		/// <value>The access points that were added.</value>
		public List<IAccessPoint> ItsNewAccessPoints { get; private set; }

		/// <summary>
		/// Gets the access points that have been removed.
		/// </summary>
		/// <value>The access points that were removed.</value>
		public List<IAccessPoint> ItsRemovedAccessPoints { get; private set; }

		public AccessPointsChangedEventArgs(List<IAccessPoint> newAccessPoints, List<IAccessPoint> removedAccessPoints)
		{
			// The lists are stored by reference, not copied, so later changes by the caller show
			// through to handlers; null arguments are kept as null.
			ItsNewAccessPoints = newAccessPoints;
			ItsRemovedAccessPoints = removedAccessPoints;
		}
	}
}
