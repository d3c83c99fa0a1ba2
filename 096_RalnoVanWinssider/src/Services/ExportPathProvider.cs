using System.ComponentModel.Composition;
using System.Threading.Tasks;
using Microsoft.Win32;
using RalnoVan.Inssider.Interfaces;

namespace RalnoVan.Winssider.Services
{
    /// <summary>
    /// Where the Office edition's File > Export... saves the recording: the .wsx path the user picks in a save
    /// dialog, as the Mac programs' save panel gives it; an empty path when the user cancels.
    /// </summary>
    [Export(typeof(IExportPathProvider))]
    public class ExportPathProvider : IExportPathProvider
    {
        public Task<string> GetPathAsync()
        {
            var saveFileDialog = new SaveFileDialog { Title = "Save Wi-Spy Recording", Filter = "Wi-Spy Recording (*.wsx)|*.wsx", DefaultExt = "wsx" };
            return Task.FromResult(saveFileDialog.ShowDialog() == true ? saveFileDialog.FileName : string.Empty);
        }
    }
}
