namespace RalnoVan.License.Windows.ViewModels;

public partial class DeactivationWindowViewModel
{
	/// <summary>
	/// Deactivation removes a machine-wide registry key, so once a licence is verified the continue
	/// button is enabled only for an administrator (asked once).
	/// </summary>
	private void OnLicenseVerified(RalnoVan.LicenseModule.Models.License license)
	{
		_isRunningAsAdministratorFlag ??= CheckIfRunningAsAdministrator();
		ItsContinueButtonEnabledFlag = _isRunningAsAdministratorFlag.Value;
	}
}
