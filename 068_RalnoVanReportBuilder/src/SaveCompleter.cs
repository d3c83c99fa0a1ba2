using System.IO;
using RalnoVan.ReportBuilder.Implementation;

namespace RalnoVan.ReportBuilder
{
    /// <summary>
    /// Readies what saving a report needs: the working folders the archive writer and the blocks write to (neither
    /// creates them), made once when the side bar starts.
    /// </summary>
    internal static class SaveCompleter
    {
        internal static void Initialize()
        {
            Directory.CreateDirectory(PathProvider.GetBasePath()
                + EmbeddedResourceTable.LookupString(14826) + Path.DirectorySeparatorChar
                + EmbeddedResourceTable.LookupString(13317));
            Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), SessionTags.SESSION_TEMP_FOLDER,
                Properties.ResourceSessionData.ImagesFolder));
        }
    }
}
