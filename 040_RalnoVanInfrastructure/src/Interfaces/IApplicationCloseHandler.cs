using System.ComponentModel;
using System.Threading.Tasks;
using RalnoVan.Infrastructure.Enums;
using RalnoVan.Infrastructure.Models;

namespace RalnoVan.Infrastructure.Interfaces
{
    /// <summary>
    /// When something needs to hook in and serve out CanCloseApplication, and be able to await response
    /// </summary>
    public interface IApplicationAsyncCloseHandler
    {
        /// <summary>
        /// Await-able version of CanCloseApplication
        /// </summary>
        Task<UserConfirmationResult> CanCloseApplicationAsync(CancelEventArgs args);
    }

    /// <summary>
    /// When something needs to hook in and serve out CanCloseApplication
    /// </summary>
    public interface IApplicationCloseHandler
    {
        /// <summary>
        /// Synchronous counterpart of CanCloseApplicationAsync; Cancel or No is meant to keep the
        /// application open.
        /// </summary>
        UserConfirmationResult CanCloseApplication();
    }
}
