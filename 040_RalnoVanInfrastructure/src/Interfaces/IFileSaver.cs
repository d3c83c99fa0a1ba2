/*
 * Saves a file described by SaveFileInfo and reports a three-way confirmation outcome.
 */
using RalnoVan.Infrastructure.Enums;
using RalnoVan.Infrastructure.Models;

namespace RalnoVan.Infrastructure.Interfaces
{
    public interface IFileSaver
    {
        UserConfirmationResult SaveFile(SaveFileInfo saveFileInfo);
    }
}
