using RalnoVan.Tonic.Common.Models;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace RalnoVan.Inssider.Interfaces
{
    public interface IRecentCaptureFileProvider
    {
        ObservableCollection<CaptureFileInfo> ItsRecentFilesCollection { get; }

        /// <summary>
        /// Contains sample file names that are part of inSSIDer.
        /// Used to determine if those sample files were manually opened. If so, we don't create a zip file for them.
        /// </summary>
        List<string> ItsSampleFilesList { get; }

        /// <summary>
        /// Takes a full file path; the collection is observable, so updates should run where bound
        /// views can handle change notifications.
        /// </summary>
        void UpdateRecentFilesCollection(string filePath);
        /// <summary>
        /// Sample files listed in ItsSampleFilesList are skipped when creating zip files.
        /// </summary>
        void OpenCaptureFile(string filePath);
    }
}
