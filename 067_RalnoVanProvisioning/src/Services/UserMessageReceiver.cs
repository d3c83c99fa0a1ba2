using System.ComponentModel.Composition;
using System.Net.Http;
using System.Threading.Tasks;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Provisioning.Events;
using RalnoVan.Provisioning.Models;
using Newtonsoft.Json;

namespace RalnoVan.Provisioning.Services
{
    /// <summary>
    /// Fetches the notices the web service holds for the user (started by <see cref="BackgroundWebService"/>)
    /// and hands them to the bottom notification (<see cref="ToastReceivedEvent"/>). The web service is the
    /// sign-in server's: its address comes from the program's settings.
    /// </summary>
    [Export]
    public class UserMessageReceiver
    {
        private readonly IEventAggregator eventAggregator;
        private readonly AuthenticationService<User> authenticationService;
        private readonly User user;

        [ImportingConstructor]
        public UserMessageReceiver(IEventAggregator eventAggregator, AuthenticationService<User> authenticationService, User user)
        {
            this.eventAggregator = eventAggregator;
            this.authenticationService = authenticationService;
            this.user = user;
        }

        /// <summary>
        /// Asks once, with the user's token (a guest sends none). A refused or failed request, a reply that is
        /// no notice list, or an empty list publishes nothing.
        /// </summary>
        public async Task StartAsync()
        {
            var reply = await authenticationService.SendWithToken(HttpMethod.Get, authenticationService.Server.ItsMessagesUrl, user.ItsToken).ConfigureAwait(false);
            if (reply == null)
                return;

            WebToastResponse notices;
            try
            {
                notices = JsonConvert.DeserializeObject<WebToastResponse>(reply);
            }
            catch (JsonException)
            {
                return;
            }

            if (notices?.Toasts == null || notices.Toasts.Count == 0)
                return;

            eventAggregator.GetEvent<ToastReceivedEvent>().Publish(notices);
        }
    }
}
