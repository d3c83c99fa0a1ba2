using RalnoVan.WiSpy.Events;

namespace RalnoVan.Inssider
{
    /// <summary>
    /// Hidden-name helper of the Inssider assembly, written from its one caller
    /// (CAvailableDispatcher): whether the readiness event has already been published.
    /// </summary>
    internal static class bv
    {
        internal static bool aff(CREvent crEvent)
        {
            return crEvent.ItsBeenFiredFlag;
        }
    }
}
