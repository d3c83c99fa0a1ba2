/*
 * Checks reachability by DNS-resolving the given host. It returns true when the first address's
 * text exceeds six characters and false on any exception, and a null argument uses a fixed
 * address.
 */
using System;
using System.Net.NetworkInformation;

namespace RalnoVan.Infrastructure.Services;

public static class InternetConnectionChecker
{
    public static bool IsConnected(string url)
    {
        try
        {
            string urlToUse = url ?? "8.8.8.8";
            var addresses = System.Net.Dns.GetHostAddresses(urlToUse);
            return addresses.Length > 0 && addresses[0].ToString().Length > 6;
        }
        catch (Exception)
        {
            return false;
        }
    }
}
