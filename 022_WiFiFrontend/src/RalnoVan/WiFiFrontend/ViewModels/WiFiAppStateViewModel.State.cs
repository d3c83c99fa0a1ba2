using System.Collections.Generic;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFiFrontend.Enums;
using RalnoVan.WiFiFrontend.Events;

namespace RalnoVan.WiFiFrontend.ViewModels
{
    /// <summary>
    /// The members the program composers call: a state forced from outside (registration awaited),
    /// the return to the default state, and the location of the last saved file.
    /// </summary>
    public partial class WiFiAppStateViewModel
    {
        /// <summary>
        /// The message key each state shows; the keys are those the Mac state view looks up.
        /// States not listed show no message.
        /// </summary>
        private static readonly Dictionary<WiFiAppStateType, string> MessageKeys = new Dictionary<WiFiAppStateType, string>
        {
            { WiFiAppStateType.NoAdaptersMessage, "_noAdaptersDetectedMessage" },
            { WiFiAppStateType.DataWaitingMessage, "_wifiDataWaitingMessage" },
            { WiFiAppStateType.DataFilteredOut, "_allDataFilteredOutMessage" },
            { WiFiAppStateType.RegistrationWaitingMessage, "_registrationWaitingMessage" },
        };

        [ImportingConstructor]
        public WiFiAppStateViewModel(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }

        public string ItsSavedFileLocation { get; set; }

        /// <summary>
        /// Sets the state and its message, then announces the state through
        /// <see cref="WiFiAppStateChangedEvent"/>.
        /// </summary>
        public void ForceStateTo(WiFiAppStateType state)
        {
            string messageKey;
            MessageKeys.TryGetValue(state, out messageKey);
            ItsMesssage = messageKey;
            ItsState = state;
            _eventAggregator.GetEvent<WiFiAppStateChangedEvent>().Publish(state);
        }

        /// <summary>
        /// Returns to the default (zero) state, which shows no message.
        /// </summary>
        public void ResetToDefaultState()
        {
            ForceStateTo(default(WiFiAppStateType));
        }

        public void Dispose()
        {
            if (_representationReadyForStartIonSweepsEventSubscriptionToken != null)
            {
                _representationReadyForStartIonSweepsEventSubscriptionToken.Dispose();
                _representationReadyForStartIonSweepsEventSubscriptionToken = null;
            }
        }
    }
}
