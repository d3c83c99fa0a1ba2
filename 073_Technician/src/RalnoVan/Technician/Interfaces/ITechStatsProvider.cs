/*
 * Contract for collecting technician session statistics and shaping them with a caller-supplied
 * formatter.
 */
using System.Threading.Tasks;
using RalnoVan.Technician.Models;

namespace RalnoVan.Technician.Interfaces
{
    public interface ITechStatsProvider
    {
        Task<T> GetDataAsync<T>(TechSessionInfo sessionInfo, ITechDataFormatter<T> formatter);
    }
}
