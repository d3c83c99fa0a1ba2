using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Infrastructure.Mac.Services
{
	public class MonoMacUIDispatcher : IDispatcherFacade
    {
	}
}
