namespace wyDay.TurboActivate
{
	/// <summary>
	/// TurboActivate trial status.
	/// </summary>
	public enum TA_TrialStatus : uint
	{
		/// <summary>
		/// AN ONLINE trial has expired and TA called your callback with this value.
		/// </summary>
		TA_CB_EXPIRED = 0,

		/// <summary>
		/// TurboActivate has caught someone cheating the trial.
		/// </summary>
		TA_CB_EXPIRED_FRAUD = 1
	}

	/// <summary>
	/// TA_Flags is a bit field
	/// Flags can be combined using the | binary operator.
	/// </summary>
	[System.Flags]
	public enum TA_Flags : uint
	{
		/// <summary>
		/// System-wide activation.
		/// </summary>
		TA_SYSTEM = 0x00000001,

		/// <summary>
		/// Per-user activation.
		/// </summary>
		TA_USER = 0x00000002,

		/// <summary>
		/// Disallow activation inside a virtual machine.
		/// </summary>
		TA_DISALLOW_VM = 0x00000004,

		/// <summary>
		/// Unverified trial.
		/// </summary>
		TA_UNVERIFIED_TRIAL = 0x00000010,

		/// <summary>
		/// Verified trial.
		/// </summary>
		TA_VERIFIED_TRIAL = 0x00000020
	}

	/// <summary>
	/// TA_DateCheckFlags
	/// TA_HAS_NOT_EXPIRED is the only valid flag here.
	/// </summary>
	[System.Flags]
	public enum TA_DateCheckFlags : uint
	{
		/// <summary>
		/// The license has not expired.
		/// </summary>
		TA_HAS_NOT_EXPIRED = 0x00000001
	}

	/// <summary>
	/// Type of trial callback.
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="e">E.</param>
	public delegate void TrialCallbackHandler(object sender, StatusArgs e);

	/// <summary>
	/// Is activation real?
	/// </summary>
	public enum IsGenuineResult
	{
		/// <summary>
		/// Activation is genuine.
		/// </summary>
		Genuine,

		/// <summary>
		/// Activation is genuine but features changed.
		/// </summary>
		GenuineFeaturesChanged,

		/// <summary>
		/// Activation is not genuine.
		/// </summary>
		NotGenuine,

		/// <summary>
		/// Activation is not genuine in a virtual machine.
		/// </summary>
		NotGenuineInVM,

		/// <summary>
		/// Error contacting internet.
		/// </summary>
		InternetError
	};
}
