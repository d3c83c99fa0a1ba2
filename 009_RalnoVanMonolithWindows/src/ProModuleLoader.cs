using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;
using RalnoVan.Infrastructure.Windows;
using RalnoVan.Infrastructure.Windows.Bootup;
using RalnoVan.Infrastructure.Windows.ViewModels;
using Microsoft.Practices.Prism.Modularity;

namespace RalnoVan.Monolith.Windows
{
	[Export(typeof (IModuleLoader))]
	public partial class ProModuleLoader : IModuleLoader
	{
		private readonly List<string> _advConfigModules = new List<string>();
	}
}
