namespace RalnoVan.Inssider.Windows.Interfaces {
	/// <summary>
	/// Checks if Wireshark is installed and launches it with an optionally specified file.
	/// </summary>
	public interface ILaunchWiresharkService {
		/// <summary>
		/// Callers can check WiresharkIsInstalled before calling LaunchWireshark.
		/// </summary>
		bool WiresharkIsInstalled { get; }
		void LaunchWireshark(string fileName);
	}
}
