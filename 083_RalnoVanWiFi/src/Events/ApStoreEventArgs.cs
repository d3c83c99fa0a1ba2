/*
 * Carries a list of raw network readings with a time span, a clear flag and a head time, all set
 * only inside the class.
 */
using System;
using System.Collections.Generic;

using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Events
{
	public partial class ApStoreEventArgs
	{
		public List<IRawNetworkData> ItsRawNetworkDataList { get; private set; }
		public TimeSpan ItsTimeSpan { get; private set; }
		public bool ItsClearFlag { get; private set; }
		public DateTime ItsHeadTime { get; private set; }
	}
}
