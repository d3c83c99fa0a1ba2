using System;

namespace RalnoVan.NetworksPresenter.Windows.Helpers
{
    public static partial class ClientFilterHelper
    {
        /// <summary>
        /// True when a client is out of the view at the reference time (now, unless a paused time
        /// is passed): not heard for longer than the view timeout, or first heard after that
        /// time. A timeout of zero or less keeps every client.
        /// </summary>
        public static bool ExceedsViewTimeout(DateTime firstHeard, DateTime lastHeard, int viewTimeoutSec, DateTime referenceTime = default(DateTime))
        {
            if (viewTimeoutSec <= 0)
            {
                return false;
            }

            if (referenceTime == default(DateTime))
            {
                referenceTime = DateTime.Now;
            }

            return lastHeard < referenceTime.AddSeconds(-viewTimeoutSec) || firstHeard > referenceTime;
        }
    }
}
