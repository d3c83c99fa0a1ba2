/*
 * Lets an implementation decide from a module's attribute whether that module is loaded.
 */
namespace RalnoVan.Infrastructure.Windows.Bootup
{
	public interface IModuleLoader
	{
		bool ShouldLoadModuleWithAttribute(RalnoVanModuleAttribute attribute);
	}
}
