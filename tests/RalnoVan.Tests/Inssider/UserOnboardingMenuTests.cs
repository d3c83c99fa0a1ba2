using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.UserOnboarding.Services;
using Xunit;

namespace RalnoVan.Tests.Inssider
{
	/// <summary>
	/// The tour's menu (081 UserOnboardingMenuLoaderService) as MEF composes it over the menu
	/// service: App Tour under Help asks for the tour, and only where the tour is turned on.
	/// </summary>
	public class UserOnboardingMenuTests
	{
		private static IMenuService Load(bool tourOn, IEventAggregator events)
		{
			var container = new CompositionContainer(new TypeCatalog(typeof(UserOnboardingMenuLoaderService), typeof(UserOnboardingMenu),
				typeof(UserOnboardingMenuViewModel), typeof(MenuService), typeof(MGMenuFactory)));
			container.ComposeExportedValue(events);
			container.ComposeExportedValue<IUserOnboardingFeatureEnabler>(new Tour { ItsFeatureEnabledFlag = tourOn });
			container.GetExportedValues<IMenuLoaderService>().Single().Load();
			return container.GetExportedValue<IMenuService>();
		}

		[Fact]
		public void AppTourAsksForTheTourWhereItIsOn()
		{
			var events = new EventAggregator();
			int requests = 0;
			events.GetEvent<OnboardingRequestedEvent>().Subscribe(phase => requests++, ThreadOption.PublisherThread, true);

			IMenuService menus = Load(true, events);
			menus.ItsMenuFactory.HelpMenuItem.ItsChildren.Single(item => item.ItsDisplayText == "App Tour").ItsCommand.Execute(null);
			Assert.Equal(1, requests);

			Assert.Null(Load(false, new EventAggregator()).ItsMenuFactory.HelpMenuItem.ItsChildren);
		}

		private sealed class Tour : IUserOnboardingFeatureEnabler
		{
			public bool ItsFeatureEnabledFlag { get; set; }
		}
	}
}
