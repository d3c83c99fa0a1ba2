/*
 * Starts recording; the two exports, from the start or from a timeframe, are awaited and return a
 * bool.
 */
using System.Threading.Tasks;

namespace RalnoVan.Inssider.Interfaces
{
    public interface IWSXConfigurator
    {
        void StartRecording();
        Task<bool> ExportFromTimeFrame();
        Task<bool> ExportFromStart();
    }
}
