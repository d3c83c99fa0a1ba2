/*
 * Lets callers hook and unhook TrimService.TrimDataDelegate callbacks, and pause or resume the
 * trimming work.
 */
using RalnoVan.WiFi.Core.Services;

namespace RalnoVan.WiFi.Core.Interfaces
{
    public partial interface ITrimService
    {
        void HookDelegate(TrimService.TrimDataDelegate trimDataDelegate);

        void UnHookDelegate(TrimService.TrimDataDelegate trimDataDelegate);

        void Pause();
        void Resume();

    }

    
}
