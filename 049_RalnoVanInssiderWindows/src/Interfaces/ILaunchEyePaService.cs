namespace RalnoVan.Inssider.Windows.Interfaces {
	/// <summary>
	///     Launches EyePA 
	/// </summary>
	public interface ILaunchEyePaService {
		/// <summary>
		/// 		EyePA is installed or not.
		/// </summary>
		bool EyePaIsInstalled { get; }

		/// <summary>
		///     Launches EyePA. 
		/// </summary>
		/// <param name="channel"> Channel to put EyePA on </param>
		void LaunchEyePa(uint channel);

		/// <summary>
		///     Launches EyePA. 
		/// </summary>
		/// <param name="fileName"> File name to open EyePA with </param>
		void LaunchEyePa(string fileName);
	}
}
