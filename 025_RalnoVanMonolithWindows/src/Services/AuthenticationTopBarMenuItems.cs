/*
 * Exported to MEF as an IMenuLoaderService, it holds the menu service, the auth service and the
 * trial, account and sign-out menu items of the top bar.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Tonic.Common.Interfaces;

namespace RalnoVan.Monolith.Windows.Services {
    [Export(typeof(IMenuLoaderService))]
    public partial class AuthenticationTopBarMenuItems : IMenuLoaderService {
        internal readonly IMenuService menuService;
        private readonly IAuthService _authService;
        private TrialMenuItem _trialMenuItem;
        private MGMenuItem _accountMenuItem;
        private MGMenuItem _signOutMenuItem;

        /// <summary>
        /// Get-only, so it can be assigned only in a constructor or initializer.
        /// </summary>
        public int ItsTopLevelPreferredPosition { get; }
    }
}
