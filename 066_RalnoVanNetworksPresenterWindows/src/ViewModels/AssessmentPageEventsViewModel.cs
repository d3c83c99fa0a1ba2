using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Text;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Models;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
    /// <summary>
    /// The assessment page's events table and the details beside it: the Wi-Fi events heard, as
    /// WiFiEventAddedEvent announces them.
    /// </summary>
    [Export]
    public class AssessmentPageEventsViewModel : NotificationObject
    {
        private readonly List<BaseWiFiEventMetaData> _events = new List<BaseWiFiEventMetaData>();
        private readonly object _eventsLock = new object();

        [ImportingConstructor]
        public AssessmentPageEventsViewModel(IEventAggregator eventAggregator)
        {
            eventAggregator.GetEvent<WiFiEventAddedEvent>().Subscribe(AddEvent);
        }

        /// <summary>
        /// The events as tab-separated lines with a header, for the clipboard button.
        /// </summary>
        public string ItsContentsForEventsTableClipboard
        {
            get
            {
                var builder = new StringBuilder();
                builder.AppendLine("TIME\tEVENT\tDESCRIPTION");
                lock (_eventsLock)
                {
                    foreach (var wiFiEvent in _events)
                    {
                        builder.AppendLine($"{wiFiEvent.ItsLocalTimeString}\t{wiFiEvent.ItsWiFiEvent}\t{wiFiEvent.ItsDescription}");
                    }
                }

                return builder.ToString();
            }
        }

        private void AddEvent(BaseWiFiEventMetaData wiFiEvent)
        {
            if (wiFiEvent == null)
            {
                return;
            }

            lock (_eventsLock)
            {
                _events.Add(wiFiEvent);
            }
        }
    }
}
