/*
 * Update handler exported to MEF; its readonly logger, settings accessor and installer directory
 * are fixed once constructed and never reassigned.
 */
using System.ComponentModel.Composition;
using System.Windows;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Monolith.Windows.Resources;

namespace RalnoVan.Monolith.Windows.Magpie
{
	[Export]
	public class SoftwareUpdater
	{
		private readonly MagpieAnalyticsLogger _logger;

		private readonly IAppSettingsAccessor _appSettings;

		private readonly string installerDirectory;
	}
}
