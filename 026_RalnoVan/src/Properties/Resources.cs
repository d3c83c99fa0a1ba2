// The string resources of the spectrum program's core (026) that its built classes read. Their .resx is
// not in this code base: each lookup returns an opaque key of its own (its name), never a guessed text.
namespace RalnoVan.Properties
{
	internal static partial class Resources
	{
		/// <summary>A calibration line: its key, then the gain (dB) and the offset (dBm) it is given.</summary>
		internal static string CalibrationDataFormat => nameof(CalibrationDataFormat) + " {0} {1}";

		internal static string FAST_FORWARD_BUTTON => nameof(FAST_FORWARD_BUTTON);

		/// <summary>A lookup by name (026 Html Download's logger): the name itself, as the key.</summary>
		internal static string GetString(string name) => name;

		/// <summary>A row of the hardware info window: the value alone (no text of its own to hide).</summary>
		internal static string HardwareInfoWindowValueFormat => "{0}";

		internal static string PAUSE_BUTTON => nameof(PAUSE_BUTTON);

		internal static string PLAY_BUTTON => nameof(PLAY_BUTTON);

		internal static string RESUME_BUTTON => nameof(RESUME_BUTTON);

		internal static string REWIND_BUTTON => nameof(REWIND_BUTTON);
	}
}
