/*
 * Exports a logger to MEF as the ILeanalyticsLogger contract, adding nothing to
 * BaseLeanalyticsLogger.
 */
using System.ComponentModel.Composition;
using RalnoVan.Inssider.Services;
using RalnoVan.Leanalytics.Interfaces;

namespace RalnoVan.Inssider.Windows.Services
{
    [Export(typeof(ILeanalyticsLogger))]
    public class WindowsLeanalyticsLogger : BaseLeanalyticsLogger
    { }
}
