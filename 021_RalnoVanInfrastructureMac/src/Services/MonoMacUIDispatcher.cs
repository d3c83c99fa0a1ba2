using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Infrastructure.Mac.Services
{
	public partial class MonoMacUIDispatcher : IDispatcherFacade
    {
	}
}
