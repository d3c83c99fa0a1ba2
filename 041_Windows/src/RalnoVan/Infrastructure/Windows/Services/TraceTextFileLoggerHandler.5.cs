/*
 * Adds no members to LoggerHandler; only makes the subclass discoverable through MEF.
 */
using RalnoVan.Infrastructure.Services;
using System.ComponentModel.Composition;

namespace RalnoVan.Infrastructure.Windows.Services {
	/// <summary>
	/// Without a contract argument, MEF exports this under its own type.
	/// </summary>
	[Export]
	public class TraceTextFileLoggerHandler : LoggerHandler
	{
	}
}
