using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Distributing.Manifesting;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Windows.Attribution;
using RalnoVan.Infrastructure.Windows.ThemeService;
using RalnoVan.Infrastructure.Windows.ThemeService.Themes;
using RalnoVan.Inssider.Windows.FilterOptions;
using RalnoVan.Inssider.Windows.GraphingOptions;
using RalnoVan.Inssider.Windows.Services;
namespace RalnoVan.InssiderPro
{
	/// <summary>
	/// Exported as IAppSettingsAccessor, so this edition's settings are supplied wherever that
	/// interface is imported.
	/// </summary>
	[Export(typeof(IAppSettingsAccessor))]
	public class ProSettingsAccessor : SettingsAccessor
	{
	}
}
