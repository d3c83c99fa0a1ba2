using System.Collections.Generic;
using System.IO;
using RalnoVan.ReportBuilder.Implementation;
using RalnoVan.ReportBuilder.ViewModel;

namespace RalnoVan.ReportBuilder
{
    /// <summary>
    /// Saves a report's blocks as a report project (a zip holding the blocks' XML and their images).
    /// </summary>
    public static class ReportSerializer
    {
        public static void Save(List<AbstractReportBlockViewModel> blocks, string fileName)
        {
            // The folders the archive writer and the blocks write their working files to; neither creates them.
            Directory.CreateDirectory(PathProvider.GetBasePath()
                + EmbeddedResourceTable.LookupString(14826) + Path.DirectorySeparatorChar
                + EmbeddedResourceTable.LookupString(13317));
            Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), SessionTags.SESSION_TEMP_FOLDER,
                Properties.ResourceSessionData.ImagesFolder));

            ReportArchiveWriter.WriteReportArchive(blocks, fileName);
        }
    }
}
