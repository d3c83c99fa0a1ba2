/*
 * Makes a LoggerHandler subclass with no members of its own available to MEF composition.
 */
using System.ComponentModel.Composition;
using System.Runtime.CompilerServices;
using RalnoVan.Infrastructure.Services;

namespace RalnoVan.Infrastructure.Windows.Services
{
    /// <summary>
    /// With no contract given, MEF exports this under its own class type rather than LoggerHandler.
    /// </summary>
    [Export]
    public class TraceTextFileLoggerHandler : LoggerHandler
    {
    }
}
