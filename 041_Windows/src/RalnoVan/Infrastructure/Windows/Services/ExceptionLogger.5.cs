/*
 * Exports this class to MEF under the DebugLoggerHandler contract, adding no members of its own.
 */
using System.ComponentModel.Composition;

using RalnoVan.Infrastructure.Services;

namespace RalnoVan.Infrastructure.Windows.Services {
	[Export(typeof(DebugLoggerHandler))]
	public class ExceptionLogger : DebugLoggerHandler {
	}
}
