using System;
using RalnoVan.LicenseModule.Helpers;
using RalnoVan.LicenseModule.Interfaces;
using Xunit;

namespace RalnoVan.Tests.Services
{
	using License = RalnoVan.LicenseModule.Models.License;

	/// <summary>
	/// The rules of 057 LicenseExtensions that decide, from a licence, whether the app may run and
	/// update: nothing a licence does not state lets it through.
	/// </summary>
	public class LicenceRulesTests
	{
		private sealed class RefusingEnterpriseHandler : IEnterpriseRegistrationHandler
		{
			public int Asked;
			public bool Verify(License license) { Asked++; return false; }
			public bool LicenseIsExpired(License license) => true;
		}

		[Fact]
		public void ARefusedOrUnvouchedLicenceCannotUseTheAppAndGetsNoUpdates()
		{
			var handler = new RefusingEnterpriseHandler();

			Assert.False(License.Invalid().CanUseApp(handler));
			Assert.False(License.NoLicense().CanUseApp(handler));
			Assert.False(License.NoLicense().AllowsAppUpdates());
			Assert.False(((License)null).CanUseApp(handler));

			var full = new License { LicenseType = License.LicenseTypeEnum.Full };
			Assert.False(full.CanUseApp(handler));

			var enterprise = new License { LicenseType = License.LicenseTypeEnum.Enterprise };
			Assert.False(enterprise.CanUseApp(handler));
			Assert.Equal(1, handler.Asked);
		}

		[Fact]
		public void ATrialRunsOnlyWhileDaysRemainAndNeverUpdates()
		{
			var trial = new License { LicenseType = License.LicenseTypeEnum.Trial, ExpirationDaysRemaining = 0 };
			Assert.False(trial.CanUseApp(new RefusingEnterpriseHandler()));
			Assert.False(trial.AllowsAppUpdates());
			Assert.False(trial.SupportsFeature("any"));
		}

		[Fact]
		public void MaintenanceIsExpiredAfterItsDateAndForNoLicence()
		{
			var licence = new License { MetaCareExpiration = new DateTime(2020, 1, 1) };
			Assert.True(licence.MetaCareExpired(new DateTime(2020, 1, 2)));
			Assert.False(licence.MetaCareExpired(new DateTime(2019, 12, 31)));
			Assert.True(((License)null).MetaCareExpired(DateTime.MinValue));
		}

		/// <summary>
		/// 049's trial-expired window: its purchase command runs only once the trial has expired, and the window is told
		/// when that flag changes.
		/// </summary>
		[Fact]
		public void TheTrialWindowOffersThePurchaseOnlyOnceTheTrialHasExpired()
		{
			var model = new RalnoVan.Inssider.Windows.ViewModels.TrialExpiredWindowViewModel();
			var changed = new System.Collections.Generic.List<string>();
			model.PropertyChanged += (sender, args) => changed.Add(args.PropertyName);
			Assert.False(model.ItsPurchaseLicenseCommand.CanExecute(null));

			model.ItsTrialExpiredFlag = true;

			Assert.True(model.ItsPurchaseLicenseCommand.CanExecute(null));
			Assert.Equal(new[] { "ItsTrialExpiredFlag" }, changed);
		}
	}
}
