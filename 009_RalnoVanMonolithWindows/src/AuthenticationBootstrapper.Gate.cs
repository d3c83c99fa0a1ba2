using System.ComponentModel.Composition;
using System.Reflection;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Windows.Bootup;
using RalnoVan.Infrastructure.Windows.Interfaces;
using RalnoVan.Monolith.Windows.Views;
using RalnoVan.Provisioning.Models;
using RalnoVan.Provisioning.Services;

namespace RalnoVan.Monolith.Windows
{
	/// <summary>
	/// The sign-in gate App.OnStartup runs for everyone but a signed-in, paid user: the sign-in window over the user the
	/// stored token gave (a guest when there is none). It lets no one through itself; the product's bootstrapper
	/// (ProBootstrapper) is App's to run, and only for a signed-in, paid user.
	/// </summary>
	public partial class AuthenticationBootstrapper
	{
		public AuthenticationBootstrapper(AuthenticationService<User> authenticationService, User licensedUser)
		{
			_authenticationService = authenticationService;
			_licensedUser = licensedUser;
		}

		/// <summary>
		/// This program's parts (the sign-in window and its view model, the app information) and those of the
		/// assembly holding User, then the base's.
		/// </summary>
		protected override void ConfigureAggregateCatalog()
		{
			AggregateCatalog.AddAssemblyOnce(Assembly.GetExecutingAssembly());
			AggregateCatalog.AddAssemblyOnce(typeof(User).Assembly);
			base.ConfigureAggregateCatalog();
		}

		/// <summary>
		/// The aggregator goes in before the base call, whose BootDependencies takes it from the container; the user and
		/// the authentication service before the window, whose view model is made with them.
		/// </summary>
		protected override void ConfigureContainer()
		{
			Container.ComposeExportedValue<IEventAggregator>(new EventAggregator());
			base.ConfigureContainer();

			Container.ComposeExportedValue(_licensedUser);
			Container.ComposeExportedValue(_authenticationService);
			Container.ComposeExportedValue<ICustomShell>(Container.GetExportedValue<AuthWindow>());
		}

		/// <summary>
		/// The sign-in window keeps the placement of its own markup.
		/// </summary>
		protected override void RestoreShell()
		{
		}

		/// <summary>
		/// The sign-in window loads no module: the product's bootstrapper brings its modules.
		/// </summary>
		protected override void InitializeModules()
		{
		}
	}
}
