/*
 * Exposes the current memory figure as a bindable property that notifies only on a real change.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;

namespace RalnoVan.Monolith.Windows.ViewModels
{
	[Export]
	public partial class MemoryViewModel : NotificationObject
	{
		private readonly IEventAggregator _eventAggregator;
		private double _currentMemory;

		public double ItsCurrentMemory
		{
			get { return _currentMemory; }
			set
			{
				// Equal values return early, so bindings get no redundant notification.
				if (_currentMemory == value) return;
				_currentMemory = value;
				RaisePropertyChanged("ItsCurrentMemory");
			}
		}
    }
}
