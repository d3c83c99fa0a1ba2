/*
 * Handles files dropped on the window by passing them to the recent capture file provider, which
 * opens them as captures; MEF supplies that provider through the constructor.
 */
using System.ComponentModel.Composition;

namespace RalnoVan.Inssider.Windows.Services
{
    /// <summary>
    /// Exported both under the drop handler interface and as its own type, so importers can ask for
    /// either.
    /// </summary>
    [Export(typeof(RalnoVan.Infrastructure.Windows.Interfaces.IFileDropHandler))]
    [Export]
    public class FileDropHandler : RalnoVan.Infrastructure.Windows.Interfaces.IFileDropHandler
    {
        private readonly RalnoVan.Inssider.Interfaces.IRecentCaptureFileProvider _recentCaptureFileProvider;

        [ImportingConstructor]
        public FileDropHandler(RalnoVan.Inssider.Interfaces.IRecentCaptureFileProvider recentCaptureFileProvider)
        {
            _recentCaptureFileProvider = recentCaptureFileProvider;
        }

        public bool CanHandleFile(string fullpath)
        {
            // Only a blank full path is rejected; extension and existence are not checked, so any
            // other path is accepted.
            if (string.IsNullOrWhiteSpace(System.IO.Path.GetFullPath(fullpath)))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// A dropped capture file opens as one chosen from the recent captures does.
        /// </summary>
        public void HandleFile(string fullpath)
        {
            _recentCaptureFileProvider.OpenCaptureFile(fullpath);
        }
    }
}
