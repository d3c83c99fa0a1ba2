/*
 * Writes a report string to a timestamped .json file on the user's desktop and is exported through
 * MEF as the ITechReportSaver implementation.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Threading.Tasks;
using RalnoVan.Technician.Windows.Interfaces;

namespace RalnoVan.Technician.Windows.Services
{
    [Export(typeof(ITechReportSaver))]
    public class DesktopTechReportSaver : ITechReportSaver
    {
        private string _desktopFolderPath;
        private const string FileName = "Report_{0}.json";

        public async Task SaveReportAsync(string report)
        {
            // The desktop path is looked up on the first save and reused on later calls.
            _desktopFolderPath = _desktopFolderPath ?? Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            var destination = Path.Combine(_desktopFolderPath, string.Format(FileName, GetTimestamp(DateTime.Now)));
            // The blocking write runs as a separate task so the caller can await it.
            await Task.Factory.StartNew(() => File.WriteAllText(destination, report));
        }

        /// <summary>
        /// The timestamp has second precision, so two saves within the same second target one file,
        /// and WriteAllText replaces it.
        /// </summary>
        public static string GetTimestamp(DateTime value)
        {
            return value.ToString("yyyyMMdd-HHmmss");
        }
    }
}
