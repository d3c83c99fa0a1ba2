using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;
using RalnoVan.Cloud.Core.CloudManagement;
using RalnoVan.Cloud.Core.CloudManagement.SchemaHelpers;
using RalnoVan.DataStore.MonoStore;
using RalnoVan.Infrastructure.Windows;
using RalnoVan.Infrastructure.Windows.Bootup;
using RalnoVan.Infrastructure.Windows.EventManager;
using RalnoVan.Infrastructure.Windows.ViewModels;
using RalnoVan.Networking.Windows.Services;
using Microsoft.Practices.Prism.Modularity;

namespace RalnoVan.Monolith.Windows
{
	[Export(typeof (IModuleLoader))]
	public class ProModuleLoader : IModuleLoader
	{
		private readonly List<string> _advConfigModules = new List<string>();
	}
}
