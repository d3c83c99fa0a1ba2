/*
 * Shows a modal save panel limited to the wsx file type and returns the chosen path as an
 * already-completed task.
 */
using AppKit;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using RalnoVan.Inssider.Office.Interfaces;
using RalnoVan.Inssider.Interfaces;

namespace Macssider.Services
{
	[Export(typeof(IExportPathProvider))]
	public class ExportPathProvider : IExportPathProvider
	{
		public Task<string> GetPathAsync()
		{
			var savePanel = NSSavePanel.SavePanel;

			savePanel.ExtensionHidden = false;
			savePanel.CanCreateDirectories = true;
			savePanel.AllowedFileTypes = new[] {
				"wsx"
			};
			savePanel.CanSelectHiddenExtension = true;
			savePanel.PreventsApplicationTerminationWhenModal = true;
			savePanel.Title = "Save Wi-Spy Recording";
			var response = savePanel.RunModal();

			// A response of 1 means OK; a cancelled panel yields an empty string, not null.
			return Task.FromResult(response == 1 ? savePanel.Url.Path : string.Empty);
		}
	}
}
