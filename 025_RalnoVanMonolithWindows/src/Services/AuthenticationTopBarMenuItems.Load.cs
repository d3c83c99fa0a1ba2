using System;
using System.ComponentModel.Composition;
using RalnoVan.Html;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Monolith.Windows.Resources;
using RalnoVan.Provisioning.Models;
using RalnoVan.Provisioning.Services;
using RalnoVan.Tonic.Common.Interfaces;

namespace RalnoVan.Monolith.Windows.Services {
    public partial class AuthenticationTopBarMenuItems {
        /// <summary>
        /// The service that signed the user in (ProBootstrapper composes it) and the program's events.
        /// </summary>
        [Import]
        private AuthenticationService<User> _authenticationService;
        [Import]
        private IEventAggregator _eventAggregator;

        [ImportingConstructor]
        public AuthenticationTopBarMenuItems(IMenuService menuService, IAuthService authService) {
            this.menuService = menuService;
            _authService = authService;
            ItsTopLevelPreferredPosition = 30;
        }

        /// <summary>
        /// The signed-in account at the right of the menu: its page, and signing out, which forgets the stored token
        /// and closes the program (the next start shows the sign-in window).
        /// </summary>
        public void Load() {
            _accountMenuItem = new MGMenuItem(_authService.ActiveUser?.ItsEmail ?? string.Empty, ItsTopLevelPreferredPosition);
            menuService.Register(_accountMenuItem);

            var manageAccountMenuItem = new MGMenuItem("Manage Account", 1) {
                ItsCommand = new MGCommand(() => LinkHelper.OpenLink(ProMagicStrings.MANAGE_ACCOUNT_URL, "AccountMenu", ProMagicStrings.ApplicationInfo.TONIC_PRODUCT_NAME))
            };
            menuService.AddMenuItem(manageAccountMenuItem, _accountMenuItem);

            _signOutMenuItem = new MGMenuItem("Sign Out", 2) { ItsCommand = new MGCommand(SignOut) };
            menuService.AddMenuItem(_signOutMenuItem, _accountMenuItem);
        }

        private void SignOut() {
            _authenticationService.Deauthenticate();
            _eventAggregator.GetEvent<ApplicationShutdownRequestEvent>().Publish(EventArgs.Empty);
        }
    }
}
