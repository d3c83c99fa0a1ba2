/*
 * Adds no members and inherits all its behaviour from LoggerHandler.
 */
using RalnoVan.Infrastructure.Services;
using System.ComponentModel.Composition;

namespace RalnoVan.Infrastructure.Windows.Services
{
    /// <summary>
    /// With no contract given, MEF exports this under its own class type.
    /// </summary>
    [Export]
    public class TraceTextFileLoggerHandler : LoggerHandler
    {
    }
}
