/*
 * Adapts the shared authentication view model to User accounts and adds the check on whether a
 * signed-in user may run the program.
 */
using RalnoVan.Provisioning.Models;
using RalnoVan.Provisioning.Services;
using RalnoVan.Provisioning.ViewModels;
using System.ComponentModel.Composition;

namespace RalnoVan.Monolith.Windows.ViewModels
{
    /// <summary>
    /// MEF exports this class under its own type so the container can supply it.
    /// </summary>
    [Export]
    public class AuthViewModel : BaseAuthViewModel<User>
    {
        /// <summary>
        /// MEF calls this constructor and fills both arguments from the container.
        /// </summary>
        [ImportingConstructor]
        public AuthViewModel(AuthenticationService<User> authenticationService, User user)
            : base(authenticationService, user)
        {
        }

        /// <summary>
        /// Only a paid account runs the program.
        /// </summary>
        protected override bool EntitledToRun(User user) => user.IsAuthorizedForProduct(false);
    }
}
