/*
 * Exports the inherited license service through MEF without adding members of its own.
 */
using System.ComponentModel.Composition;

using AppLimit.NetSparkle;

using RalnoVan.Inssider.Services;

namespace RalnoVan.Inssider.Windows.Services
{
    /// <summary>
    /// The base class must implement ISoftwareUpdateConfirmer, since this body is empty.
    /// </summary>
    [Export]
    public class WinssiderLicenseService : InssiderLicenseService, ISoftwareUpdateConfirmer
    {
    }
}
