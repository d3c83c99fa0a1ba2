using System;
using System.IO;

/// <summary>
/// Folders the report builder works in. Both paths end with a separator, so callers append names directly.
/// </summary>
internal static class PathProvider
{
	/// <summary>
	/// The program's own working folder for report files (per user, local).
	/// </summary>
	public static string GetBasePath()
	{
		return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "RalnoVan", "ReportBuilder")
			+ Path.DirectorySeparatorChar;
	}

	/// <summary>
	/// The user's data folder, where reports and their previews are kept.
	/// </summary>
	public static string GetDataFolder()
	{
		return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "RalnoVan")
			+ Path.DirectorySeparatorChar;
	}
}
