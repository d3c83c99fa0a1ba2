namespace RalnoVan.WiFi.Core.Services
{
    public partial class TrimService
    {
        /// <summary>
        /// The hooked delegates under the event name the collections service uses.
        /// </summary>
        public event TrimDataDelegate TrimDataEvent
        {
            add { HookDelegate(value); }
            remove { UnHookDelegate(value); }
        }

        public void ActivateTrimService()
        {
            Resume();
        }

        public void DeActivateTrimService()
        {
            Pause();
        }
    }
}
