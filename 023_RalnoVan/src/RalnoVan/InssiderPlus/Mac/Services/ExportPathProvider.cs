/*
 * Shows a modal save panel limited to the wsx extension and returns the chosen path, or an empty
 * string if the user cancels. All the work runs synchronously, so the returned Task is already
 * completed.
 */
using System.Threading.Tasks;
using AppKit;
using RalnoVan.Inssider.Interfaces;
using System.ComponentModel.Composition;

namespace RalnoVan.InssiderPlus.Mac.Services
{
    [Export(typeof(IExportPathProvider))]
    public class ExportPathProvider : IExportPathProvider
    {
        public Task<string> GetPathAsync()
        {
            var panel = NSSavePanel.SavePanel;
            panel.ExtensionHidden = false;
            panel.CanSelectHiddenExtension = true;
            panel.AllowedFileTypes = new[] {"wsx"};
            panel.CanCreateDirectories = true;
            panel.Title = "Save Wi-Spy Recording";
            panel.PreventsApplicationTerminationWhenModal = true;

            // RunModal returns 1 (the OK response) only when the user confirms; any other
            // response, such as Cancel, yields an empty string.
            bool result = panel.RunModal() == 1;
            return Task.FromResult(result ? panel.Url.Path : string.Empty);
        }
    }
}
