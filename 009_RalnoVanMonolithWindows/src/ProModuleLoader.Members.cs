using System;
using System.Linq;
using RalnoVan.Infrastructure.Windows.Bootup;

namespace RalnoVan.Monolith.Windows
{
	public partial class ProModuleLoader
	{
		/// <summary>
		/// The modules the program runs beside its own: the Wi-Fi adapters' (ViewGuid) and the network lists'
		/// (ThemeGuid); and the user onboarding tour (081), which opens when Help's Getting Started or App Tour asks for it.
		/// </summary>
		public ProModuleLoader()
		{
			_advConfigModules.Add(ProModuleDefinition.ViewGuid);
			_advConfigModules.Add(ProModuleDefinition.ThemeGuid);
			_advConfigModules.Add(UserOnboardingGuid);
		}

		/// <summary>
		/// The guid 081 UserOnboardingModuleDefinition carries.
		/// </summary>
		private const string UserOnboardingGuid = "5E0CEFAF-4BD7-4BD4-AA02-2615FC44B30B";

		/// <summary>
		/// The program's own module is known by its type (096's Office module carries the same guid); the others by
		/// their guids.
		/// </summary>
		public bool ShouldLoadModuleWithAttribute(RalnoVanModuleAttribute attribute)
		{
			if (attribute == null)
				return false;
			if (attribute.ModuleType == typeof(ProModuleDefinition))
				return true;
			return _advConfigModules.Any(guid => string.Equals(guid, attribute.Guid, StringComparison.OrdinalIgnoreCase));
		}
	}
}
