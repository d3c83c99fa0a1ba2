namespace wyDay.TurboActivate {
	/// <summary>
	/// Result of a genuine activation check.
	/// </summary>
	public enum IsGenuineResult {
		/// <summary>
		/// Genuine activation.
		/// </summary>
		Genuine = 0,

		/// <summary>
		/// Activation is genuine, but the local features don't match the server's feature values.
		/// </summary>
		GenuineFeaturesChanged = 1,

		/// <summary>
		/// Not a genuine activation.
		/// </summary>
		NotGenuine = 2,

		/// <summary>
		/// Not a genuine activation because they're using a virtual machine.
		/// </summary>
		NotGenuineInVM = 3,

		/// <summary>
		/// Couldn't connect to the activation servers for verification.
		/// </summary>
		InternetError = 4
	}
}
