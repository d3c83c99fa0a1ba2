/*
 * Exposes an empty DebugLoggerHandler subclass to MEF under the DebugLoggerHandler contract.
 */
using RalnoVan.Infrastructure.Services;
using System.ComponentModel.Composition;
using System.Windows;

namespace RalnoVan.Infrastructure.Windows.Services
{
    [Export(typeof(DebugLoggerHandler))]
    public class ExceptionLogger : DebugLoggerHandler
    {
    }
}
