/*
 * Supplies an export path as a string, obtained asynchronously, so callers must await it.
 */
using System.Threading.Tasks;

namespace RalnoVan.Inssider.Interfaces
{
    public interface IExportPathProvider
    {
        Task<string> GetPathAsync();
    }
}
