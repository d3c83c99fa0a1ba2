/*
 * Counts occurrences of one kind of client action and keeps its first and latest timestamps,
 * raising property-change notifications when the count or latest time changes. The constructor
 * records the first occurrence with a count of one; each AddClientAction call adds one and can
 * only move the latest time forward.
 */
using System;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.WiFi.Core.Enums;
namespace RalnoVan.WiFi.Core.Models
{
	public class ClientActionStats : NotificationObject
	{
		private DateTime lastSeenTime;

		private int actionCount;

		private readonly ClientActions actionType;

		private readonly string name;

		private readonly DateTime firstSeenTime;

		public ClientActions ItsActionType
		{
			get
			{
				return this.actionType;
			}
		}

		public string ItsName
		{
			get
			{
				return this.name;
			}
		}

		public int ItsActionCount
		{
			get
			{
				return this.actionCount;
			}
			private set
			{
				// Notifies only on an actual change, so setting the same value stays silent.
				if (value != this.actionCount)
				{
					this.actionCount = value;
					base.RaisePropertyChanged<int>(() => this.ItsActionCount);
				}
			}
		}

		public DateTime ItsActionFirstSeenTime
		{
			get
			{
				return this.firstSeenTime;
			}
		}

		public DateTime ItsActionLastSeenTime
		{
			get
			{
				return this.lastSeenTime;
			}
			private set
			{
				if (value != this.lastSeenTime)
				{
					this.lastSeenTime = value;
					base.RaisePropertyChanged<DateTime>(() => this.ItsActionLastSeenTime);
				}
			}
		}

		public ClientActionStats(ClientActions actionType, DateTime timestamp)
		{
			this.actionType = actionType;
			this.ItsActionLastSeenTime = (this.firstSeenTime = timestamp);
			this.name = this.GetTranslatedName(actionType);
			this.ItsActionCount = 1;
		}

		public void AddClientAction(DateTime timestamp)
		{
			this.ItsActionCount = this.ItsActionCount + 1;
			// An older timestamp still counts: with last seen 10:05 and an action at 10:02, the
			// count rises but 10:05 is kept.
			if (DateTime.Compare(timestamp, this.ItsActionLastSeenTime) > 0)
			{
				this.ItsActionLastSeenTime = timestamp;
			}
		}

		/// <summary>
		/// Any action not listed below gets the label Unknown.
		/// </summary>
		private string GetTranslatedName(ClientActions action)
		{
			switch (action)
			{
			case ClientActions.Associated:
				return "Associated";
			case ClientActions.Beamforming:
				return "Beamforming";
			case ClientActions.Roamed:
				return "Roamed";
			case ClientActions.NeighborReport:
				return "Neighbor Report";
			case ClientActions.SpectrumPowerReport:
				return "Spectrum Power Report";
			default:
				return "Unknown";
			}
		}
	}
}
