using RalnoVan.LicenseModule.Models;
using RalnoVan.Provisioning.Models;

namespace RalnoVan.Interface
{
  /// <summary>
	/// Interface to expose all the things related to Authentication.
	/// </summary>
	public interface IChanalyzerAuthenticationService
	{
		LicenseModule.Models.License ItsLicense { get; }
		User ItsUser { get; }

		ApplicationRegistrationInfo GetApplicationRegistrationInfo();
		bool RequestRegistration();
		bool CanRunApp();
		void DeactivateLicense();
		void SignOutCurrentUser();
	}
}
