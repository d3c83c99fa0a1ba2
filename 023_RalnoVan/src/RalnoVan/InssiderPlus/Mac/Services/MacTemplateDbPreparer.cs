/*
 * Copies the Template.wsx file bundled in the app's resource folder into the parent directory of
 * the log path, then returns the path of the copy. Both paths are fixed once, in the constructor.
 */
using System.IO;
using System.ComponentModel.Composition;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Infrastructure.Mac.Services;
using RalnoVan.WiFi.Services;

namespace RalnoVan.InssiderPlus.Mac.Services
{
	[Export(typeof(ITemplateDbPreparer))]
	public class MacTemplateDbPreparer : ITemplateDbPreparer
	{
		private readonly string _templateSourcePath;
		private readonly string _templateDestPath;

		[ImportingConstructor]
		public MacTemplateDbPreparer(OuiPathsProvider pathsProvider, AppInfoProvider appInfoProvider)
		{
			_templateSourcePath = Path.Combine(appInfoProvider.ItsResourcePath, "Template.wsx");
			// The copy lands beside the log directory, not inside it: a log path of /x/Logs gives
			// /x/Template.wsx.
			_templateDestPath = Path.Combine(Directory.GetParent(pathsProvider.ItsLogPath).FullName, "Template.wsx");
		}

		public string PrepareTemplateDb()
		{
			// overwrite: true replaces any earlier copy, so every call resets the template to the
			// bundled version.
			File.Copy(_templateSourcePath, _templateDestPath, overwrite: true);
			return _templateDestPath;
		}
	}
}
