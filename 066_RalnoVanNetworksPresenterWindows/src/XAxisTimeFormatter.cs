using System;
using System.Globalization;

namespace RalnoVan.NetworksPresenter.Windows
{
    /// <summary>
    /// Time labels of the time axes: a UTC time as this machine's local time, in its own format.
    /// </summary>
    internal static class XAxisTimeFormatter
    {
        public static string FormatXValue(DateTime utcTime)
        {
            return utcTime.ToLocalTime().ToString("T", CultureInfo.CurrentCulture);
        }
    }
}
