using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;
using Microsoft.Practices.Prism.MefExtensions;
using Microsoft.Practices.Prism.Modularity;
using RalnoVan.Infrastructure.Enums;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Windows.Bootup;
using RalnoVan.Monolith.Windows;
using RalnoVan.Monolith.Windows.Services;
using RalnoVan.Monolith.Windows.ViewModels;
using RalnoVan.Provisioning.Models;
using RalnoVan.Provisioning.Services;
using Xunit;

namespace RalnoVan.Tests.Programs
{
	/// <summary>
	/// The Monolith's sign-in gate as App.OnStartup joins it: the stored token (none here) gives a guest, whom App does
	/// not let past the gate, and the gate's container makes the sign-in window's view model over that user. The
	/// bootstrapper itself cannot be made under Mono (041 Bootstrapper's exit handler names a WPF type), so GateStart
	/// takes AuthenticationBootstrapper's steps: the exe, User's assembly and the library, the aggregator before
	/// BootDependencies, then the user and the authentication service; the window itself is WPF and is left out.
	/// </summary>
	[Collection("Program start")]
	public class MonolithSignInGateTests
	{
		[Fact]
		public void WithNoStoredTokenAGuestGetsTheSignInWindowAndNotTheProduct()
		{
			var authenticationService = new AuthenticationService<User>(new TonicTokenRepository(new MemoryRegistry()),
				new AuthServer("Monolith", (string)null, "http://127.0.0.1:9/"));
			var user = authenticationService.CurrentUser();
			Assert.False(user.IsAuthorizedForProduct(false));

			var start = new GateStart(authenticationService, user);
			start.Run();

			Assert.IsType<MonolithAppInfo>(start.ItsApplicationInformation);
			Assert.Equal(user.ItsEmail, start.Exported<AuthViewModel>().ItsEmail);
		}

		/// <summary>AuthenticationBootstrapper's steps up to its window, as the summary above says.</summary>
		private sealed class GateStart : MefBootstrapper
		{
			private readonly AuthenticationService<User> _authenticationService;
			private readonly User _user;

			public GateStart(AuthenticationService<User> authenticationService, User user)
			{
				_authenticationService = authenticationService;
				_user = user;
			}

			public ApplicationInformationBase ItsApplicationInformation { get; private set; }

			public T Exported<T>() => Container.GetExportedValue<T>();

			protected override IModuleCatalog CreateModuleCatalog()
			{
				return ModuleCatalog.CreateFromXaml(new Uri("/Modules;component/ModuleCatalog.xaml", UriKind.Relative));
			}

			protected override void ConfigureAggregateCatalog()
			{
				AggregateCatalog.AddAssemblyOnce(typeof(MonolithAppInfo).Assembly);
				AggregateCatalog.AddAssemblyOnce(typeof(User).Assembly);
				AggregateCatalog.AddAssemblyOnce(typeof(Bootstrapper).Assembly);
				ProgramStart.AvoidWpf(AggregateCatalog);
			}

			protected override void ConfigureContainer()
			{
				Container.ComposeExportedValue<IEventAggregator>(new EventAggregator());
				base.ConfigureContainer();
				ItsApplicationInformation = Container.GetExportedValue<ApplicationInformationBase>();
				Container.ComposeExportedValue(_user);
				Container.ComposeExportedValue(_authenticationService);
			}

			protected override DependencyObject CreateShell() => null;

			protected override void InitializeModules()
			{
			}
		}

		/// <summary>The registry the token repository keeps the token in, held in memory.</summary>
		private sealed class MemoryRegistry : Dictionary<string, string>, IRegistryIO
		{
			public string ReadFromRegistry(string regPath, string key, RegistryType registryType = RegistryType.CurrentUser)
				=> TryGetValue(regPath + "\\" + key, out var value) ? value : null;

			public void WriteToRegistry(string regPath, string key, string value, RegistryType registryType = RegistryType.CurrentUser)
				=> this[regPath + "\\" + key] = value;

			public void DeleteRegistryEntry(string regPath, RegistryType registryType = RegistryType.CurrentUser)
				=> Remove(regPath);
		}
	}
}
