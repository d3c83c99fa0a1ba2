/*
 * Declares how to check for administrator rights and restart the application as administrator.
 */
namespace RalnoVan.Inssider.Windows.Interfaces {
	public interface IAdministratorService {
		bool IsRunningAsAdministrator();
		void RestartAsAdmin();
	}
}
