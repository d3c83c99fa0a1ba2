using System;
using System.ComponentModel.Composition;

namespace RalnoVan.Inssider.Windows.Services
{
    /// <summary>
    /// Exported under the interface and as its own type, so imports can request either contract.
    /// </summary>
    [Export(typeof(RalnoVan.Infrastructure.Windows.Interfaces.IFileDropHandler))]
    [Export]
    public class FileDropHandler : RalnoVan.Infrastructure.Windows.Interfaces.IFileDropHandler
    {
        public bool CanHandleFile(string fullpath)
        {
            if (string.IsNullOrWhiteSpace(System.IO.Path.GetFullPath(fullpath)))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Every call throws, including for paths CanHandleFile accepts.
        /// </summary>
        public void HandleFile(string fullpath)
        {
            throw new NotSupportedException();
        }
    }
}
