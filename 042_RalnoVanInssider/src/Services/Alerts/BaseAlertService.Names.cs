using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Inssider.Services.Alerts
{
	public abstract partial class BaseAlertService
	{
		/// <summary>
		/// The name the alert service publishes its banner updates through.
		/// </summary>
		protected IEventAggregator _eventAggregator => eventAggregator;
	}
}
