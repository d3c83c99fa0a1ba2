using System;
using RalnoVan.Capture.Backend.Interfaces;

namespace RalnoVan.Capture.PcapReader.Services
{
    /// <summary>
    /// The log the capture device discovery (CyrobexCaptureDiscoveryService) writes its steps to: the application log,
    /// one finished message at a time.
    /// </summary>
    internal static class Log
    {
        public static void Info(string message) => RalnoVan.Diagnostics.Log.Info(message);

        public static void Warn(string message) => RalnoVan.Diagnostics.Log.Warn(message, null);

        public static void Error(string message) => RalnoVan.Diagnostics.Log.Error((object)message, null);
    }

    /// <summary>
    /// The names the capture device discovery reads an exception's text and an adapter's rank by.
    /// </summary>
    internal static class CaptureDiscoveryNames
    {
        public static string ExceptionToString(this Exception exception) => exception.ToString();

        public static int Rank(this IAdapterRankProviderService adapterRankProviderService, string name) => adapterRankProviderService.GetAdapterRankBasedOnName(name);
    }
}
