using System;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;

namespace RalnoVan.Cloud.Windows.Service
{
    /// <summary>
    /// The MAC address forms the cloud's cache files are read in: the text of a file row as an
    /// address, and an address as the number the caches are keyed by.
    /// </summary>
    public static class MacAddressText
    {
        extension(string macAddressText)
        {
            /// <summary>The address the text names.</summary>
            /// <exception cref="ArgumentOutOfRangeException">The text is not a MAC address.</exception>
            public IMacAddress ToMacAddress()
            {
                try
                {
                    return new MacAddress(macAddressText);
                }
                catch (FormatException e)
                {
                    throw new ArgumentOutOfRangeException(nameof(macAddressText), macAddressText, e.Message);
                }
            }

            /// <summary>False, with 0, when the text is not a MAC address.</summary>
            public bool ToUlong(out ulong value)
            {
                try
                {
                    value = new MacAddress(macAddressText).ItsUlongValue;
                    return true;
                }
                catch (Exception e) when (e is FormatException || e is ArgumentException)
                {
                    value = 0;
                    return false;
                }
            }
        }

        extension(IMacAddress macAddress)
        {
            public ulong ToNumeric() => macAddress.ItsUlongValue;
        }
    }
}
