using RalnoVan.WiFi.Core.Interfaces;

namespace RalnoVan.NetworksPresenter.Windows.Helpers
{
    /// <summary>
    /// Figures the spectrum graph draws for a radio.
    /// </summary>
    public static class ApRadioHelper
    {
        /// <summary>
        /// How densely the radio uses its channel: its airtime as a fraction (0..1).
        /// </summary>
        public static double GetApDensity(IApRadioDetails radio)
        {
            return radio == null ? 0d : radio.ItsAirTimePercentage / 100d;
        }
    }
}
