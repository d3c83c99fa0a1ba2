using System.ComponentModel.Composition;
using System.Threading.Tasks;
using Microsoft.Win32;
using RalnoVan.Inssider.Interfaces;

namespace RalnoVan.Inssider.Windows.Services
{
    /// <summary>
    /// Where a Wi-Spy recording is saved (the Recording menu's Stop and Save..., Office's Export...): the Windows
    /// programs' save dialog, as the Mac programs ask with their save panel.
    /// </summary>
    [Export(typeof(IExportPathProvider))]
    public class ExportPathProvider : IExportPathProvider
    {
        /// <summary>
        /// Runs modally on the calling thread and returns a finished task; an empty string means the user cancelled.
        /// </summary>
        public Task<string> GetPathAsync()
        {
            var dialog = new SaveFileDialog { Title = "Save Wi-Spy Recording", DefaultExt = ".wsx", Filter = "Wi-Spy recordings (*.wsx)|*.wsx" };
            return Task.FromResult(dialog.ShowDialog() == true ? dialog.FileName : string.Empty);
        }
    }
}
