using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Monolith.Windows.Events;

namespace RalnoVan.Monolith.Windows.ViewModels
{
	public partial class MemoryViewModel
	{
		/// <summary>
		/// Shows each reading the memory monitor publishes (in megabytes).
		/// </summary>
		[ImportingConstructor]
		public MemoryViewModel(IEventAggregator eventAggregator)
		{
			_eventAggregator = eventAggregator;
			_eventAggregator.GetEvent<MemoryUsageChangedEvent>().Subscribe(OnMemoryUsageChanged, true);
		}

		private void OnMemoryUsageChanged(double currentMemory)
		{
			_currentMemory = currentMemory;
			ItsCurrentMemory = currentMemory;
			RaisePropertyChanged(nameof(ItsCurrentMemory));
		}
	}
}
