/*
 * Abstracts asynchronous saving of a finished report passed as a string.
 */
using System.Threading.Tasks;

namespace RalnoVan.Technician.Windows.Interfaces
{
    public interface ITechReportSaver
    {
        Task SaveReportAsync(string report);
    }
}
