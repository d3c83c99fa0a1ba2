/*
 * An IModule whose initialization does nothing, standing in for a skipped module.
 */
namespace RalnoVan.Infrastructure.Windows.Bootup
{
    using Microsoft.Practices.Prism.Modularity;
    public class NullModule : IModule
    {
        public void Initialize()
        {
        }
    }
}
