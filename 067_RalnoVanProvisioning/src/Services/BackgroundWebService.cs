/*
 * Delays the start of two background workers until the application signals, through the event
 * aggregator, that background web requests may begin. The constructor subscribes the handler to
 * StartBackgroundWebRequestsEvent. The first publication unsubscribes it and starts a
 * fire-and-forget ten-second wait, after which the message receiver starts, followed by the token
 * updater.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using System.Threading;
using RalnoVan.Provisioning.Validators;
using RalnoVan.Infrastructure.Properties;
using System.Net.Http;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Provisioning.Events;

namespace RalnoVan.Provisioning.Services
{
    [Export]
    public class BackgroundWebService
    {
        private readonly IEventAggregator eventAggregator;

        #region Private Members

        private UserTokenUpdater userTokenUpdater;
        private UserMessageReceiver userMessageReceiver;

        #endregion

        #region Constructors

        /// <summary>
        /// The workers start on the first <see cref="StartBackgroundWebRequestsEvent"/> (the main screen has
        /// data).
        /// </summary>
        [ImportingConstructor]
        public BackgroundWebService( IEventAggregator eventAggregator, UserTokenUpdater userTokenUpdater, UserMessageReceiver userMessageReceiver )
        {
            this.eventAggregator = eventAggregator;
            this.userTokenUpdater = userTokenUpdater;
            this.userMessageReceiver = userMessageReceiver;
            SubscribeToSttartBackgroundWebRequestsEvent();
        }

        #endregion

        #region Private Methods

        private void SubscribeToSttartBackgroundWebRequestsEvent()
        {
            eventAggregator.
                GetEvent<StartBackgroundWebRequestsEvent>().
                Subscribe( StartBackgroundWebRequests ); 
        }

        private void StartBackgroundWebRequests( EventArgs startEventArgs )
        {
            // Unsubscribing before the wait begins means a repeated publication cannot launch the
            // workers a second time.
            eventAggregator.
                GetEvent<StartBackgroundWebRequestsEvent>().
                Unsubscribe( StartBackgroundWebRequests );
            
            WaitForStartTimerAsync();
        }

        private async void WaitForStartTimerAsync()
        {
            // The sleep runs on a thread-pool thread, so the publishing thread is not held for the
            // 10000 ms.
            await Task.Run( () =>
                Thread.Sleep( 10000 )
            );

            userMessageReceiver.StartAsync();
            userTokenUpdater.StartAsync( false );
        }

        #endregion

    }
}
