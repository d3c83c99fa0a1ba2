/*
 * Publishes an empty DebugLoggerHandler subclass that MEF exports under the base type.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Services;

namespace RalnoVan.Infrastructure.Windows.Services
{
    [Export(typeof(DebugLoggerHandler))]
    public class ExceptionLogger : DebugLoggerHandler
    {
    }
}
