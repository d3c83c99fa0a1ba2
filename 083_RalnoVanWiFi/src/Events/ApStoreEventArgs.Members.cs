using System;
using System.Collections.Generic;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Events
{
	public partial class ApStoreEventArgs
	{
		/// <param name="rawNetworkDataList">The readings of this batch.</param>
		/// <param name="timeSpan">How long the store keeps an access point that is no longer seen.</param>
		/// <param name="clearFlag">Clear the store before taking the batch.</param>
		/// <param name="headTime">The time of the batch; the store's cutoff is measured back from it.</param>
		public ApStoreEventArgs(List<IRawNetworkData> rawNetworkDataList, TimeSpan timeSpan, bool clearFlag, DateTime headTime)
		{
			ItsRawNetworkDataList = rawNetworkDataList;
			ItsTimeSpan = timeSpan;
			ItsClearFlag = clearFlag;
			ItsHeadTime = headTime;
		}
	}
}
