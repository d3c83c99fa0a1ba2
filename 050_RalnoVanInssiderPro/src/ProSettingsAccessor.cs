using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Inssider.Windows.Services;
namespace RalnoVan.InssiderPro
{
	/// <summary>
	/// Exported as IAppSettingsAccessor, so this edition's settings are supplied wherever that
	/// interface is imported.
	/// </summary>
	[Export(typeof(IAppSettingsAccessor))]
	public partial class ProSettingsAccessor : SettingsAccessor
	{
	}
}
