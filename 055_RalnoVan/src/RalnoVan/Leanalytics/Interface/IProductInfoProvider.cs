/*
 * Contract for supplying version and product identifiers as strings.
 */
namespace RalnoVan.Leanalytics.Interface {
	public interface IProductInfoProvider {

		string CollectVersionId();
		string CollectProductId();
	}
}
