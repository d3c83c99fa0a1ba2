using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using RalnoVan.Infrastructure.Events;
using RalnoVan.LicenseModule.Helpers;
using RalnoVan.LicenseModule.Interfaces;
using RalnoVan.LicenseModule.Models;
using RalnoVan.LicenseModule.Services;
using Xunit;

namespace RalnoVan.Tests.Services
{
	using License = RalnoVan.LicenseModule.Models.License;

	/// <summary>
	/// Licence activation through the MEF-composed licence service, interaction service and
	/// activator, against the licence host stand-in, which refuses every key.
	/// </summary>
	public class LicenceActivationTests : IDisposable
	{
		private readonly CompositionContainer _container;
		private readonly EventAggregator _events = new EventAggregator();
		private readonly List<License> _updated = new List<License>();
		private readonly List<License> _registered = new List<License>();
		private readonly List<License.LicenseTypeEnum> _initialized = new List<License.LicenseTypeEnum>();

		public LicenceActivationTests()
		{
			var catalog = new TypeCatalog(typeof(LicenseService), typeof(LicenseInteractionService),
				typeof(RalnoVanLicenseActivator), typeof(RalnoVanLicenseWebApi));
			_container = new CompositionContainer(catalog);
			_container.ComposeExportedValue<IEventAggregator>(_events);
			_events.GetEvent<LicenseUpdatedEvent>().Subscribe(_updated.Add, true);
			_events.GetEvent<KeySuccessfullyRegisteredEvent>().Subscribe(_registered.Add, true);
			_events.GetEvent<LicenseServiceInitializedEvent>().Subscribe(_initialized.Add, true);
		}

		public void Dispose()
		{
			_container.Dispose();
		}

		/// <summary>
		/// The activator keeps the product details file of the last activator it made in a static
		/// field, so each test names its own file.
		/// </summary>
		private ILicenseService StartedLicenseService()
		{
			var service = _container.GetExportedValue<ILicenseService>();
			service.Initialize(new ApplicationRegistrationInfo
			{
				ItsApplicationName = "Spectrum",
				ItsApplicationGuid = "version-guid",
				ItsDatFileName = "product-" + Guid.NewGuid().ToString("N") + ".dat"
			});
			return service;
		}

		[Fact]
		public void AKeyRefusedByTheLicenceHostLeavesTheProductUnlicensed()
		{
			var service = StartedLicenseService();
			var before = service.ItsCurrentLicenseResponse;

			var response = service.RegisterSilently("ABCDE-FGHIJ-KLMNO-PQRST-UVWXY");

			Assert.Equal(LicenseResponseEnum.InvalidProductKeyError, response.LicenseResponseEnum);
			Assert.Equal(License.LicenseTypeEnum.None, response.License.Type);
			Assert.Same(before, service.ItsCurrentLicenseResponse);
			Assert.Empty(_updated);
			Assert.Equal("License validity unable to be verified.\nProcess aborted.",
				LicenseMessageProvider.GetLicenseResponseText(response.LicenseResponseEnum));
		}

		[Fact]
		public void StartingWithNoKeyOnTheHostAnnouncesNoLicense()
		{
			var service = StartedLicenseService();

			Assert.Equal(License.LicenseTypeEnum.None, Assert.Single(_initialized));
			Assert.Equal(LicenseResponseEnum.ProductKeyNotFound, service.ItsCurrentLicenseResponse.LicenseResponseEnum);
		}

		[Fact]
		public void ARefusedRegistrationIsTriedOfflineAndKeptWithoutAnnouncingIt()
		{
			var service = StartedLicenseService();
			var info = new UserRegistrationInfo { ItsProductKey = "ABCDE-FGHIJ-KLMNO-PQRST-UVWXY", ItsUserEmailAddress = "ann@example.org" };

			var response = service.Register(info).Result;

			Assert.Equal(RegistrationStatusEnum.NotRegistered, response.RegistrationStatus);
			Assert.Equal(LicenseResponseEnum.InvalidProductKeyError, response.Status);
			Assert.Same(response, service.ItsCurrentLicenseResponse);
			Assert.Empty(_updated);
			Assert.Empty(_registered);
		}

		[Fact]
		public void ANotGenuineCopyThatIsNotActivatedIsReportedDeactivated()
		{
			var service = StartedLicenseService();

			Assert.Equal(LicenseActivationResponseEnum.Deactivated, service.DeactivateIfNotGenuine());
		}

		[Theory]
		[InlineData(IsGenuineResult.Genuine, false, LicenseResponseEnum.Success)]
		[InlineData(IsGenuineResult.InternetError, false, LicenseResponseEnum.InternetError)]
		[InlineData(IsGenuineResult.NotGenuine, false, LicenseResponseEnum.NotGenuineError)]
		[InlineData(IsGenuineResult.NotGenuine, true, LicenseResponseEnum.DefaultError)]
		[InlineData(IsGenuineResult.NotGenuineInVM, false, LicenseResponseEnum.DefaultError)]
		public void TheGenuineCheckMapsTheHostsAnswer(IsGenuineResult answer, bool deactivated, LicenseResponseEnum expected)
		{
			var activator = _container.GetExportedValue<RalnoVanLicenseActivator>();

			Assert.Equal(expected, activator.DoGenuineCheck(() => answer, () => deactivated));
		}
	}
}
