/*
 * Exported, disposable view model for the device-name upsell: it holds device names that only it
 * may set, raising a change notice on each set, together with a dismiss command, the event
 * aggregator and a subscription token.
 */
using System;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Inssider;
using RalnoVan.Inssider.Windows.Events;
using System.ComponentModel.Composition;

namespace RalnoVan.InssiderPro.ViewModels
{
	[Export]
	public partial class DeviceNameUpsellViewModel : NotificationObject, IDisposable
	{
		private readonly IEventAggregator _eventAggregator;
		private string _itsDeviceNames;
		private SubscriptionToken _subscriptionToken;
		private DelegateCommand _itsDismissUpsellCommand;

		public DelegateCommand ItsDismissUpsellCommand { get; private set; }

		public string ItsDeviceNames
		{
			get { return _itsDeviceNames; }

			private set
			{
				_itsDeviceNames = value;
				NotifyPropertyChanged();
			}
		}
	}
}
