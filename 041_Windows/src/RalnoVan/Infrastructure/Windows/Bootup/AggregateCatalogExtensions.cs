using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Reflection;

namespace RalnoVan.Infrastructure.Windows.Bootup
{
	/// <summary>
	/// The bootstrappers name the assemblies of the types they compose; several of those types share one
	/// assembly, which goes into the aggregate once, so that no export counts twice.
	/// </summary>
	public static class AggregateCatalogExtensions
	{
		public static void AddAssemblyOnce(this AggregateCatalog aggregateCatalog, Assembly assembly)
		{
			if (!aggregateCatalog.Catalogs.OfType<AssemblyCatalog>().Any(catalog => catalog.Assembly == assembly))
				aggregateCatalog.Catalogs.Add(new AssemblyCatalog(assembly));
		}
	}
}
