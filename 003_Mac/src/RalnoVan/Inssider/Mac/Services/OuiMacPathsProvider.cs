using System;
using System.ComponentModel.Composition;
using System.IO;
using RalnoVan.WiFi.Services;
using ExportAttribute = System.ComponentModel.Composition.ExportAttribute;

namespace RalnoVan.Inssider.Mac.Services
{
	/// <summary>
	/// The Mac programs' vendor-list paths (the Windows programs' is 086 OuiWindowsPathsProvider):
	/// the working and backup lists and the connection error log live in the user's .inssider
	/// folder, which the .wsx export's template copy shares.
	/// </summary>
	[Export(typeof(OuiPathsProvider))]
	public class OuiMacPathsProvider : OuiPathsProvider
	{
		public OuiMacPathsProvider()
		{
			string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".inssider");
			Directory.CreateDirectory(folder);
			ItsWorkingOuiFile = Path.Combine(folder, OUI_NEW_FILE_NAME);
			ItsBackupOuiFile = Path.Combine(folder, OUI_OLD_FILE_NAME);
			ItsLogPath = Path.Combine(folder, OUI_CONNECTION_ERROR_LOG);
		}
	}
}
