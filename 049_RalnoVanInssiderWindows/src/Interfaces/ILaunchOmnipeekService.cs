namespace RalnoVan.Inssider.Windows.Interfaces {
	/// <summary>
	/// Checks if Omnipeek is installed and lauches it with an optionally specified file.
	/// </summary>
	public interface ILaunchOmnipeekService {
		/// <summary>
		/// Callers can check OmnipeekIsInstalled before calling LaunchOmnipeek.
		/// </summary>
		bool OmnipeekIsInstalled { get; }
		void LaunchOmnipeek(string fileName);
	}
}
