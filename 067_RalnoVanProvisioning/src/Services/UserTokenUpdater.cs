using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Provisioning.Events;
using RalnoVan.Provisioning.Models;

namespace RalnoVan.Provisioning.Services
{
    /// <summary>
    /// Keeps the signed-in user's token fresh (started by <see cref="BackgroundWebService"/>): renews it
    /// through the sign-in service and announces the renewed user. A refused renewal ends it; the user and
    /// the stored token then stay as they were.
    /// </summary>
    [Export]
    public class UserTokenUpdater
    {
        /// <summary>
        /// How long a renewed token is used before it is renewed again.
        /// </summary>
        private static readonly TimeSpan RenewalInterval = TimeSpan.FromHours(12);

        private readonly IEventAggregator eventAggregator;
        private readonly AuthenticationService<User> authenticationService;
        private User user;

        [ImportingConstructor]
        public UserTokenUpdater(IEventAggregator eventAggregator, AuthenticationService<User> authenticationService, User user)
        {
            this.eventAggregator = eventAggregator;
            this.authenticationService = authenticationService;
            this.user = user;
        }

        /// <summary>
        /// Renews the token now and, unless <paramref name="runOnce"/>, every <see cref="RenewalInterval"/>
        /// after, until a renewal is refused. Each renewed user is published (<see cref="RefreshUserEvent"/>).
        /// </summary>
        public async Task StartAsync(bool runOnce)
        {
            while (true)
            {
                var renewed = await authenticationService.RenewToken(user).ConfigureAwait(false);
                if (renewed == null)
                    return;

                user = renewed;
                eventAggregator.GetEvent<RefreshUserEvent>().Publish(renewed);

                if (runOnce)
                    return;

                await Task.Delay(RenewalInterval).ConfigureAwait(false);
            }
        }
    }
}
