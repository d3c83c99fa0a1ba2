/*
 * Base for alert services: it adds an alert to the current alert group at most once, and only when
 * its condition holds, then publishes an AlertTriggeredEvent for it. Subclasses supply
 * UpdateAlerts.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Models;
using System;

namespace RalnoVan.Inssider.Services.Alerts
{
	public abstract partial class BaseAlertService : IAlertService
	{
		private bool alertChanged;
		private readonly IEventAggregator eventAggregator;
		private AlertGroup itsAlertGroup;

		protected BaseAlertService(IEventAggregator eventAggregator)
		{
			this.eventAggregator = eventAggregator;
		}

		public AlertGroup ItsAlertGroup
		{
			get { return this.itsAlertGroup; }
			set
			{
				this.itsAlertGroup = value;
			}
		}

		/// <summary>
		/// The membership check runs before the predicate, so an alert already in the group never
		/// re-evaluates its condition or republishes. ItsAlertGroup must be set before the first
		/// call.
		/// </summary>
		protected internal void TryAddAlert(Alert alert, Func<bool> isConditionSatisfied)
		{
			var itsAlerts = this.ItsAlertGroup.ItsAlerts;
			if (itsAlerts.Contains(alert))
			{
				return;
			}

			if (isConditionSatisfied())
			{
				itsAlerts.Add(alert);
				this.eventAggregator.GetEvent<AlertTriggeredEvent>().Publish(new AlertTriggeredArgs(alert));
			}
		}

		protected abstract void UpdateAlerts();
	}
}
