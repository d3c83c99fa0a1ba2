using System;
using RalnoVan.Capture.Backend.Interfaces;

namespace RalnoVan.Capture.PcapReader.Services
{
    /// <summary>
    /// The names the capture device discovery reads an exception's text and an adapter's rank by.
    /// </summary>
    internal static class CaptureDiscoveryNames
    {
        public static string ExceptionToString(this Exception exception) => exception.ToString();

        public static int Rank(this IAdapterRankProviderService adapterRankProviderService, string name) => adapterRankProviderService.GetAdapterRankBasedOnName(name);
    }
}
