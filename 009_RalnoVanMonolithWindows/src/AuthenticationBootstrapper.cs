using System.ComponentModel.Composition.Hosting;
using System.Diagnostics;
using System.Windows;
using RalnoVan.Infrastructure.Windows.Bootup;
using RalnoVan.Infrastructure.Windows.Services;
using RalnoVan.Provisioning.Models;
using RalnoVan.Provisioning.Services;
using Microsoft.Practices.Prism.Modularity;

namespace RalnoVan.Monolith.Windows
{
	public partial class AuthenticationBootstrapper : Bootstrapper
	{
		private readonly AuthenticationService<User> _authenticationService;
		private readonly User _licensedUser;
		private TraceListener _appLogListener;
	}
}
