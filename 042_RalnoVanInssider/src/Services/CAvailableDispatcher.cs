/*
 * Publishes two embedded values on CAvailableEvent, either right away when the check on the
 * CREvent passes or, if not, later when CREvent is published.
 */
using System;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiSpy.Events;
namespace RalnoVan.Inssider.Services
{
	public class CAvailableDispatcher
	{
		public static void Dispatch(IEventAggregator ea)
		{
			CREvent crEvent = ea.GetEvent<CREvent>();
			if (bv.aff(crEvent))
			{
				CAvailableDispatcher.PublishAvailability(ea);
				return;
			}
			crEvent.Subscribe(delegate(EventArgs _)
			{
				CAvailableDispatcher.PublishAvailability(ea);
			});
		}
		private static void PublishAvailability(IEventAggregator eventAggregator)
		{
			// The values go out as two separate publishes, index 0 then 1; the cast to ulong turns
			// a negative long into a large unsigned value.
			eventAggregator.GetEvent<CAvailableEvent>().Publish((ulong)EmbeddedData.GetLong(0));
			eventAggregator.GetEvent<CAvailableEvent>().Publish((ulong)EmbeddedData.GetLong(1));
		}
	}
}
