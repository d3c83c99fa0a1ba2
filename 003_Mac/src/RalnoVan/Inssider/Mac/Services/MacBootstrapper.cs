using System.ComponentModel.Composition.Hosting;

namespace RalnoVan.Inssider.Mac.Services
{
	/// <summary>
	/// Base of the Mac programs' bootstrappers that build their catalog in one place: a program
	/// extends CreateCatalog with its own assemblies, and the result joins the aggregate catalog.
	/// </summary>
	public abstract class MacBootstrapper : BaseBootstrapper
	{
		/// <summary>
		/// The catalog of the shared Mac assembly (main window, about window, Mac services);
		/// programs add their own assemblies to what this returns.
		/// </summary>
		protected virtual AggregateCatalog CreateCatalog()
		{
			var catalog = new AggregateCatalog();
			catalog.Catalogs.Add(new AssemblyCatalog(typeof(MacBootstrapper).Assembly));
			return catalog;
		}

		protected override void ConfigureAggregateCatalog()
		{
			base.ConfigureAggregateCatalog();
			_aggregateCatalog.Catalogs.Add(CreateCatalog());
		}
	}
}
