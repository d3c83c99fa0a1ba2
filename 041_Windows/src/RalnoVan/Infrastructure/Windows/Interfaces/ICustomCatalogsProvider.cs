/*
 * Exposes a list of MEF composable part catalogs that an implementation supplies.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition.Primitives;


namespace RalnoVan.Infrastructure.Windows.Interfaces
{
	public interface ICustomCatalogsProvider
	{
		IList<ComposablePartCatalog> ItsCustomCatalogs { get; }
	}
}
